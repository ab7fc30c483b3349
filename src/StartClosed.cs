using UnityEngine;

/// <summary>
/// Active at load so Awake and OnEnable run, then turns itself off on the first frame.
/// </summary>
public class StartClosed : MonoBehaviour {

    void Start(){
        gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
