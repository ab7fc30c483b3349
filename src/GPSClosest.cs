/*
 * Every five seconds, points the marker at the nearest of cores 0 to 4 and colours it with that
 * core's colour.
 */
using UnityEngine;

public class GPSClosest : GPSTargeted {
	LvMan lvMan;

	override protected void Start() {
		base.Start();
		lvMan = GetComponentInParent<LvMan>();
		// This is only the starting comparison point; a core replaces the target only when it is
		// nearer to the player than the current target.
		target = new Vector3(1000, 1000);
		InvokeRepeating("ChangeTarget", 0f, 5f);
	}

	void ChangeTarget(){
		if (player) {
			for (int i = 0; i < 5; i++) {
				Vector3 corePos = lvMan.coreList(i).transform.position;
				if ((player.transform.position - corePos).magnitude < (player.transform.position - target).magnitude) {
					target = corePos;
					targetColour = lvMan.coreList(i).GetComponentInChildren<baseMan>().coreColour;
				}
			}
		}
	}
}
