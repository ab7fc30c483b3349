/*
 * Opening quest: points the GPS at this object's position with the target core's colour. It waits
 * until a player exists under the grandparent, then sets the player's hull to a fifth of its
 * maximum, credits to 100 and score to 0, and plays the log. Any collider entering its trigger
 * finishes the quest.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class firstQuest : QuestParent {

    public int targetCorNum;

    protected override void OnEnable(){
        base.OnEnable();
        questMan.gps.target = gameObject.transform.position;
        questMan.gps.targetColour = GetComponentInParent<LvMan>().coreList(targetCorNum).GetComponentInChildren<baseMan>().coreColour;
        StartCoroutine("FirstQuest");
    }

    IEnumerator FirstQuest(){
        bool plFound = false;
        while(!plFound){
            if(gameObject.transform.parent.parent.GetComponentInChildren<PlMan>()){
                yield return new WaitForSeconds(0.5f);
                gameObject.transform.parent.parent.GetComponentInChildren<PlMan>().Hull = gameObject.transform.parent.parent.GetComponentInChildren<PlMan>().MaxHull * 0.2f;
                gameObject.GetComponentInParent<SaveMan>().Credits = 100;
                // Score is zeroed after credits are set, because the Credits setter can add to
                // Score.
                gameObject.GetComponentInParent<SaveMan>().current.score = 0;
                GetComponentInParent<LogMan>().PlayLog();
                plFound = true;
            }else{
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D coll){
        Finish();
    }
}
