/*
 * Serves as the base for enemies: it holds health, destroys the enemy without loot once health
 * reaches zero, and scales the explosion's size and volume, and any loot, by mass.
 */
using UnityEngine;

public class EnemyMan : MonoBehaviour {


	public float startHealth;
	protected float health;

	public GameObject explosion;

	protected InvMan invMan {
		get { 
			return gameObject.GetComponentInParent<InvMan>();
		}
	}

	public virtual float Health {
		get {
			return health;
		}

		set {
			if (value <= 0) {
				DestroySelf(false);
			} else {
				this.health = value;
			}
		}
	}

	public virtual void DestroySelf(bool drop) {
		var newExplosion = (GameObject)Instantiate(explosion, transform.position, Quaternion.identity);

		// Mass 60 gives an effect size of 1.3, and mass 80 gives the full volume of 1.0.
		float size = gameObject.GetComponent<Rigidbody2D>().mass / 60 + 0.3f;
		newExplosion.transform.FindChild("Effect").transform.localScale = new Vector3(size, size, size);

		float volume = Mathf.Clamp01(gameObject.GetComponent<Rigidbody2D>().mass / 100 + 0.2f);
		newExplosion.GetComponent<AudioSource>().volume = volume;


		if (drop) {
			// The loot count rounds mass/35 up, so mass 40 drops 2 items.
			invMan.SpawnLoot(gameObject, (int)Mathf.Ceil(gameObject.GetComponent<Rigidbody2D>().mass / 35));
		}
		Destroy(gameObject);
	}
}
