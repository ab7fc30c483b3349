/*
 * Holds one log's text and audio clip, shows the text, and plays or stops the clip through a
 * PlaySound added in Start. The Playing setter swaps the play and stop icons and restarts
 * ResetPlay. ResetPlay checks once a second and flips back to stopped when the sound ends. LogBtn
 * toggles between PlayLog and ClearAud.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LogMan : MonoBehaviour {

    public string mes;
    public AudioClip aud;

    public Text textBox;

    [HideInInspector]
    public PlaySound ps;

    public HudMan hudMan;

    public GameObject icnPlay;
    public GameObject icnStop;
    bool playing;


    // Use this for initialization
    void Start ()
    {
        ps = gameObject.AddComponent<PlaySound>();
	}
	
	public void NewLog(string m, AudioClip a)
    {
        mes = m;
        aud = a;

        textBox.text = mes;
    }

    
    public void PlayLog()
    {
        Playing = true;

        // Clears other sounds first, then switches the menu to tab 3 and opens it, before starting
        // the clip.
        ps.ClearAllSounds();

        hudMan.SwitchTab(3);
        hudMan.MenuOpenFast();

        ps.NewSound(aud);
    }

    bool Playing
    {
        set
        {
            // Stopping ResetPlay before restarting it keeps only one copy running. When set to
            // false, the new copy exits at once.
            StopCoroutine("ResetPlay");
            playing = value;

            icnPlay.SetActive(!playing);
            icnStop.SetActive(playing);

            StartCoroutine("ResetPlay");
        }
    }

    IEnumerator ResetPlay()
    {
        while (playing)
        {
            yield return new WaitForSeconds(1);
            if (!ps.IsPlaying)
            {
                Playing = false;
            }
        }
    }

    public void ClearAud()
    {
        Playing = false;
        ps.ClearAllSounds();
    }

    public void LogBtn()
    {
        if (!playing)
            PlayLog();
        else
            ClearAud();
    }
}
