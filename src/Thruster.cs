/*
 * Scales the thruster's glow and shower particles every frame from the current thrust amount of
 * the PlMan above it.
 */
using UnityEngine;

public class Thruster : MonoBehaviour {

    float thrustAmount{get{ return gameObject.GetComponentInParent<PlMan>().thrustAmount;}}
    ParticleSystem pThrustGlow;
    ParticleSystem.EmissionModule pThrustShowerEmit;
    ParticleSystem pThrustShower;

    void Start () {
        // Expects child objects named Glow and Shower that carry particle systems.
        pThrustGlow = gameObject.transform.Find("Glow").gameObject.GetComponent<ParticleSystem>();
        pThrustShower = gameObject.transform.Find("Shower").gameObject.GetComponent<ParticleSystem>();
        pThrustShowerEmit = gameObject.transform.Find("Shower").gameObject.GetComponent<ParticleSystem>().emission;
    }
    
    void Update () {
        pThrustGlow.startLifetime = thrustAmount / 6;
        pThrustGlow.startSize = thrustAmount * 2.5f;
        pThrustShower.startSize = thrustAmount * 1;
        pThrustShower.startSpeed = 1 + thrustAmount * 5f;
        // The rate is thrustAmount*150-50, so thrust 1 gives 100 per second and the rate reaches
        // zero at a third.
        pThrustShowerEmit.rate = new ParticleSystem.MinMaxCurve(thrustAmount * 150 - 50);
	}
}
