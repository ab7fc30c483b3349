/*
 * Removes its own GameObject whenever DestroySelf is called.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {
	
	public void DestroySelf(){
		Destroy(gameObject);
	}



}
