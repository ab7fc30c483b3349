/*
 * Drives the player's firing from the Fire1 input and from pointer presses on this UI element: a
 * press sets firing and fires once immediately, and a release clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FireButtonMan : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	[HideInInspector]
	public PlMan plMan;

	[HideInInspector]
	int GunIndex {
		set {
			if (plMan) {
				plMan.gunIndex = value;
			}
		}
	}

	void Start () {
		GunIndex = 0;
	}

	void Update () {
		if (Input.GetButtonDown("Fire1")) {
			StartFiring();
		}
		if (Input.GetButtonUp("Fire1") && plMan) {
			plMan.firing = false;
		}
	}

	void StartFiring(){
		if (plMan) {
			plMan.firing = true;
			plMan.Fire();
		}
	}

	public void OnPointerDown(PointerEventData eventData){
		StartFiring();
	}

	public void OnPointerUp(PointerEventData eventData){
		if (plMan) {
			plMan.firing = false;
		}
	}

	/// <summary>
	/// Clearing the flag here keeps firing from sticking on when the button is disabled mid-press.
	/// </summary>
	void OnDisable(){
		if (plMan) {
			plMan.firing = false;
		}
	}
}
