/*
 * Gives asteroids distance-scaled size, tint and health, and launches them with a random push and
 * spin. When damage passes the threshold, it pays credits and either destroys the asteroid with
 * loot or splits it into two smaller ones through the parent AstSpawn. A Resize overload must run
 * before any damage, because it sets startHealth and health.
 */
using UnityEngine;

public class AstMan : EnemyMan {
	float spawnDist;

	public AstSpawn spawner {
		get {
			return gameObject.GetComponentInParent<AstSpawn>();
		}
	}

	public override float Health {
		get {
			return health;
		}
		set {
			bool broken = health <= startHealth * 0.2f;
			health = value;
			// The asteroid breaks once health falls to 20% of its starting value, not at zero, so
			// the base class's destroy-at-zero rule is never used here. A later hit in the same
			// frame, before the destroy takes effect, breaks nothing more.
			if (!broken && health <= startHealth * 0.2f) {
				// The reward is mass times the square root of spawnDist, divided by 80 and
				// truncated; mass 40 at spawnDist 1600 gives 40 * 40 / 80 = 20 credits.
				gameObject.GetComponentInParent<SaveMan>().Credits += (int)(GetComponent<Rigidbody2D>().mass * Mathf.Sqrt(spawnDist) / 80f);
				if (gameObject.GetComponent<Rigidbody2D>().mass < 30) {
					DestroySelf(true);
				} else {
					float area = gameObject.transform.localScale.x * gameObject.transform.localScale.y;
					// The first piece takes 40 to 60 percent of the scaled area and the second
					// piece takes the rest, heading roughly opposite the first.
					float area1 = area * Random.Range(0.4f, 0.6f);
					Vector3 direction1 = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
					direction1.Normalize();
					Vector3 direction2 = (direction1 * -1) + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f));
					direction2.Normalize();
					spawner.Spawn(gameObject.transform.position, direction1, area1, spawnDist);
					spawner.Spawn(gameObject.transform.position, direction2, area - area1, spawnDist);
					DestroySelf(true);
				}
			}
		}
	}

	public void Impulse(Vector2 direction, float minSpeed, float maxSpeed){
		// Scaling by mass makes the velocity change, for a unit direction, equal to the random
		// speed whatever the asteroid weighs.
		float finalSpeed = Random.Range(minSpeed, maxSpeed) * GetComponent<Rigidbody2D>().mass;
		gameObject.GetComponent<Rigidbody2D>().AddForce(direction * finalSpeed, ForceMode2D.Impulse);
		//Torque
		float tAmount = Random.Range(0f, 1f) < 0.5 ? -20 : 20;
		finalSpeed = finalSpeed/tAmount * (finalSpeed/tAmount);
		gameObject.GetComponent<Rigidbody2D>().AddTorque(finalSpeed, ForceMode2D.Impulse);
	}
	
	float distToMult(float dist){
		// The health multiplier grows with distance and never drops below 1: dist 2000 gives
		// 20^2.2 / 40 ≈ 18.2, while dist 500 gives about 0.86, which is raised to 1.
		float mult = Mathf.Pow(dist / 100, 2.2f) / 40;
		if (mult < 1) {
			mult = 1;
		}
		return mult;
	}

	void recolour(float dist){
		// Farther asteroids are darker; at dist 12500 the grey level drops by 0.5.
		float c = Mathf.Clamp01(Random.Range(0.75f, 0.95f) - (dist / 25000));
		gameObject.GetComponent<SpriteRenderer>().color = new Color(c, c, c);

	}

	public void Resize(float min, float max, float d) {
		spawnDist = d;
		float hpMult = distToMult(spawnDist);
		recolour(spawnDist);

		min /= 2;
		max /= 2;

		// Summing two draws from the halved range keeps Xlen within the original min to max but
		// favours the middle.
		float Xlen = Random.Range(min, max) + Random.Range(min, max);
		float Ylen = Xlen * Random.Range(0.7f, 1.3f);
		gameObject.transform.localScale = new Vector2(Xlen, Ylen);
		startHealth = gameObject.GetComponent<Rigidbody2D>().mass * hpMult;
		health = startHealth;
	}

	public void Resize(float area, float d) {
		spawnDist = d;
		float hpMult = distToMult(spawnDist);
		recolour(spawnDist);

		float Xlen = Mathf.Sqrt(area);
		float Ylen = Xlen * Random.Range(0.7f, 1.3f);
		gameObject.transform.localScale = new Vector2(Xlen, Ylen);
		startHealth = gameObject.GetComponent<Rigidbody2D>().mass * hpMult;
		health = startHealth;
	}
}
