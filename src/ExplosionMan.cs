/*
 * Picks a random volume on Awake and destroys itself after lifeTime seconds.
 */
using UnityEngine;

public class ExplosionMan : MonoBehaviour {

	public float lifeTime;

	void Awake () {
		GetComponent<AudioSource>().volume = Random.Range(0.6f, 1f);
		Invoke("End", lifeTime);
	}

	public void End(){
		Destroy(gameObject);
	}

}
