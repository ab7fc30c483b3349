/*
 * Defines a component whose Start and LastUpdate methods do nothing.
 */
using UnityEngine;

public class FixedForMask : MonoBehaviour {

	void Start () {
	}
	
	void LastUpdate () {
	}
}
