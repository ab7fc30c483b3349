/*
 * Runs the in-game menu: an Animator plays the open and close clips, a tab list swaps the visible
 * panels, and the Open setter pushes the state to InvMan while hiding the energy display and
 * quick-eject button when open. Start shows tab 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HudMan : MonoBehaviour {

	[System.Serializable]
	public class Tab {
		public string title;
		public GameObject tab;
	}

	public List<Tab> tabs = new List<Tab>();

	bool open = false;
	bool Open {
		set{
			// These side effects run on every set, even when the value is unchanged.
			GetComponent<PlaySound>().ClearAllSounds();
			open = value ;
			invMan.menuOpen = open;
			invMan.RefreshUI();

			float val = open ? 0 : 1;
			energyLevel.alpha = val;
			QuickEjectBtn.alpha = val;

			QuickEjectBtn.interactable = !open;
			QuickEjectBtn.blocksRaycasts = !open;

			tabText.text = open ? "CLOSE":"OPEN";

		}
	}

	public Text tabTitle {
		get {
			return gameObject.transform.Find("MenuWindow/Tabs/Title").GetComponent<Text>();
		}
	}

	InvMan invMan {
		get {
			return gameObject.GetComponentInParent<InvMan>();
		}
	}

	public Text tabText;
	public CanvasGroup energyLevel;
	public CanvasGroup QuickEjectBtn;

	Animator anim;

	[HideInInspector]
	public PlMan plman;

	public bool acting = false;

	public void SwitchTab(int i){
		foreach (Tab tab in tabs) {
			tab.tab.SetActive(false);
		}
		// Every tab is hidden first so only index i stays visible; an index outside the list
		// throws.
		tabs[i].tab.SetActive(true);
		tabTitle.text = tabs[i].title;
	}

	public void SetOpen(int state){
		// Zero closes the menu and any other value opens it, without playing a clip.
		Open = (state == 0) ? false : true ;
	}

	void Start(){
		anim = gameObject.GetComponent<Animator>();
		SwitchTab (1);
	}

	public void MenuSwitch(bool state){
		
		// Acts only on an actual change, so repeated calls with the same state do nothing.
		if (state && !open) {
			SwitchTab(1);
			anim.Play ("OpenMenu");
			Open = true;
			invMan.ChangeInfo ();
		}
		if (!state && open) {
			anim.Play ("CloseMenu");
			Open = false;
			invMan.ChangeInfo ();
		}
	}

	public void MenuSwitch(){
		if (!open) {
			SwitchTab (1);
			// A set acting flag makes the next toggle reassert the current state instead of
			// flipping it, and the toggle then clears the flag.
			if (acting) {
				acting = false;
				anim.Play ("Closed");
				Open = false;
			} else {
				anim.Play ("OpenMenu");
				Open = true;
			}
		} else if (acting) {
			acting = false;
			anim.Play ("OpenMenuFast");
			Open = true;
		} else {
			anim.Play ("CloseMenu");
			Open = false;
		}

	}

	public void MenuClose(){
		anim.Play ("Closed");
		Open = false;
		invMan.ChangeInfo ();
	}

	public void MenuOpenFast(){
		if (!open) {
			Open = true;
			anim.Play ("OpenMenuFast");
		}
	}
	

	public void btnRecharge(){
		plman.Recharge (false);
	}

	public void btnRepair(){
		plman.Repair(false);
	}
}
