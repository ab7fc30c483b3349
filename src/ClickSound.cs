/*
 * Adds its own AudioSource at Start and plays the clip whenever the Button on the same object is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickSound : MonoBehaviour {

	AudioSource audS;
	public AudioClip soundFile;
	
	void Start () {

		audS = gameObject.AddComponent<AudioSource>();
		audS.clip = soundFile;
		GetComponent<Button>().onClick.AddListener(() => {
			this.PlaySound();
		});
	}
	
	public void PlaySound(){
		audS.Play();
	}

}
