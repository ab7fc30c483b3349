/*
 * When enabled, plays one random clip from the list through an added PlaySound, then destroys the
 * object five seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomExplosionMan : MonoBehaviour {

    public List<AudioClip> clips;

	void OnEnable () {
        PlaySound ps = gameObject.AddComponent<PlaySound>();
        ps.NewRandom(clips);
        Invoke("DestroySelf",5);
	}

    void DestroySelf(){
        Destroy(gameObject);
    }
}
