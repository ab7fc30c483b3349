/*
 * Base for quest steps. Enabling one hides the GPS pointer and posts its message and clip to the
 * log. Finish moves on to the next quest and stops this quest's invokes and coroutines.
 */
using UnityEngine;

public class QuestParent : MonoBehaviour {

    LogMan logMan {get{return GetComponentInParent<LogMan>();}}
    protected QuestMan questMan {get{return GetComponentInParent<QuestMan>();}}

    [TextArea(3,10)]
    public string mes;

    public AudioClip aud;

    virtual protected void OnEnable(){
        questMan.gps.gameObject.SetActive(false);
        logMan.NewLog(mes,aud);
    }

    virtual protected void Finish(){
        questMan.NextQuest();
        CancelInvoke();
        StopAllCoroutines();
    }

}
