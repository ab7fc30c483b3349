/*
 * Sizes each pulse randomly between 0.6 and 1.2, with damage scaling by size and speed inversely,
 * so 0.6 deals 60% damage at about 1.67x speed.
 */
using UnityEngine;

public class BulletPhotonPulse : BulletMan {
	void Start () {
		float f = Random.Range(0.6f, 1.2f);
		transform.Find("Bolt").transform.localScale = new Vector3(f, f, f);
		bulletVars.damage = bulletVars.damage * f;
		bulletVars.speed = bulletVars.speed * 1f / f;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector3.up * Time.deltaTime * bulletVars.speed);
	}

	
}
