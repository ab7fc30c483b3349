/*
 * Keeps the object only when visableOutsideWebGL is set; otherwise Start destroys it, whatever
 * visableInsideWebGL holds.
 */
using UnityEngine;

public class DisableOutsideEditor : MonoBehaviour{

	public bool visableOutsideWebGL;
	public bool visableInsideWebGL;

	void Start () {
		if (visableOutsideWebGL) {

		} 
		else if (visableInsideWebGL) {
			Destroy(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

}
