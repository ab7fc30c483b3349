using UnityEngine;

/// <summary>
/// Gives a single small clockwise spin impulse when the object starts.
/// </summary>
public class RandomForce : MonoBehaviour {



	// Use this for initialization
	void Start () {
        GetComponent<Rigidbody2D>().AddTorque(-0.05f,ForceMode2D.Impulse);
	}	
}
