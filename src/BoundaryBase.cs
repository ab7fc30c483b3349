/*
 * Destroys enemies that enter this trigger, with an explosion but no loot.
 */
using UnityEngine;

public class BoundaryBase : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.tag == "enemy"){
			coll.GetComponent<EnemyMan>().DestroySelf(false);
		}
	}
}
