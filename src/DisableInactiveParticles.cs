/*
 * Hides the particle renderer while the system has no live particles, in edit mode as well as in
 * play.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof (ParticleSystem))]
public class DisableInactiveParticles : MonoBehaviour {

	ParticleSystemRenderer pRend;

	ParticleSystem.Particle[] pCount = new ParticleSystem.Particle[1];

	void Awake () {
		pRend = GetComponent<ParticleSystemRenderer>();
		pRend.enabled = false;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// A one-slot buffer is enough, since the check only needs to know whether any particle
		// exists.
		pRend.enabled = (GetComponent<ParticleSystem>().GetParticles(pCount) > 0);
	}
}
