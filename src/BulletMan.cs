/*
 * Carries a bullet's damage, speed and explosion; on hitting an enemy-tagged collider it applies
 * damage, spawns the explosion and removes itself.
 */
using UnityEngine;

public class BulletMan : MonoBehaviour {

	[System.Serializable]
	public struct BulletVars {
		public float damage;
		public float speed;
		public GameObject explosion;
	}

	[HideInInspector]
	public BulletVars bulletVars;

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.tag == "enemy") {
			if (coll.gameObject.GetComponent<EnemyMan>() != null) {
				EnemyMan enemType = coll.gameObject.GetComponent<EnemyMan>();
				// Going through the Health property lets subclasses such as AstMan apply their own
				// break rules.
				enemType.Health -= bulletVars.damage;
				Vector3 collDisplacement = coll.gameObject.transform.position - transform.position;
				// Applying the force at the bullet's position pushes the enemy away and can also
				// spin it.
				coll.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(collDisplacement.normalized * 10000, transform.position);
			}
			Instantiate(bulletVars.explosion, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}

	protected virtual void OtherCollisionEvents(Collider2D coll){}
}
