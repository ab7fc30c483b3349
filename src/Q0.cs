/*
 * Quest step that, when enabled, shows the GPS pointing at this object's position in the colour of
 * the target core. Any 2D collider entering its trigger plays the optional hit sound, stores
 * targetCorNum as the last core, reports the achievement as fully complete and finishes the quest.
 */
using UnityEngine;

public class Q0 : QuestParent {

    public AudioClip hitSound;
    public int targetCorNum;
    public string achiCode;

    protected override void OnEnable() {
        base.OnEnable();
        questMan.gps.gameObject.SetActive(true);
        questMan.gps.target = this.gameObject.transform.position;
        questMan.gps.targetColour = GetComponentInParent<LvMan>().coreList(targetCorNum).GetComponentInChildren<baseMan>().coreColour;
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (hitSound)
    { 
            GameObject.Find("LvMan").GetComponent<PlaySound>().NewSound(hitSound);
        }
        GetComponentInParent<SaveMan>().current.lastCore = targetCorNum;
        Social.ReportProgress(achiCode, 100.0f, (bool success) => { });
        Finish();
    }
}
