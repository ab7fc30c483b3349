using UnityEngine;

public class ParticleMan : MonoBehaviour
{
    ParticleSystem part;
    
	// Use this for initialization
	void Start ()
    {
        // Uses the first ParticleSystem found on this object or its children.
        part = gameObject.GetComponentInChildren<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void ParticlePlay()
    {
        part.Play();
    }
    public void ParticleStop()
    {
        part.Stop();
    }
}
