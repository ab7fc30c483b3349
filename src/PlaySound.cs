/*
 * Plays one-shot sound clips by adding a new AudioSource component to this object for each sound.
 * Before each new sound, sources that have stopped are destroyed, so finished components do not
 * pile up while overlapping sounds keep playing. IsPlaying also checks child objects, and
 * ClearAllSounds destroys every source on this object, playing or not.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaySound : MonoBehaviour {

    public bool IsPlaying
    {
        get
        {
            foreach(AudioSource aud in gameObject.GetComponentsInChildren<AudioSource>())
            {
                if (aud.isPlaying) return true;
            }
            return false;
        }
    }
    public void NewSound(AudioClip audC)
    {
        ClearSounds();
        AudioSource newSnd = gameObject.AddComponent<AudioSource>();

        newSnd.clip = audC;
        newSnd.Play();
    }
    public void NewRandom(List<AudioClip> audC)
    {
        ClearSounds();
        AudioSource newSnd = gameObject.AddComponent<AudioSource>();
        // Random.Range with integers excludes the upper bound, so any index from 0 to Count − 1
        // can be chosen.
        newSnd.clip = audC[Random.Range(0, audC.Count)];
        newSnd.Play();
    }

    public void NewRandom(AudioClip[] audC)
    {
        ClearSounds();
        AudioSource newSnd = gameObject.AddComponent<AudioSource>();
        newSnd.clip = audC[Random.Range(0, audC.Length)];
        newSnd.Play();
    }

    void ClearSounds()
    {
        foreach (AudioSource audSource in gameObject.GetComponents<AudioSource>())
        {
            if (!audSource.isPlaying) { Destroy(audSource); }
        }
    }
    public void ClearAllSounds()
    {
        foreach (AudioSource audSource in gameObject.GetComponents<AudioSource>())
        {
            Destroy(audSource);
        }
    }
}
