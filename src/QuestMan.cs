/*
 * Drives the main quest chain. The current quest index lives in the save data. Setting it hides
 * every quest, saves, and then shows only the quest at that index. Quests call NextQuest when they
 * complete: it advances the index and replays the log half a second later, or posts an empty note
 * after the last quest. EndGame starts the final death coroutine only when the last visited core
 * is 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestMan : MonoBehaviour {

    SaveMan saveMan{get{return GetComponentInParent<SaveMan>();}}
    LogMan logMan {get{return GetComponent<LogMan>();}}
    public GPSTargeted gps;
    public int CurrentQuestNum{
        get{ return saveMan.current.currentQuestNum;}
        set{
            ClearQuests();
            saveMan.current.currentQuestNum = value;
            saveMan.Save();
            // The value must be a valid index into mainQuests, because it is used directly here
            // after the save.
            mainQuests[saveMan.current.currentQuestNum].SetActive(true);
        }
    }
    public List<GameObject> mainQuests;

    public void NextQuest(){
        // With five quests, the index advances only while it is below 4.
        if(CurrentQuestNum < mainQuests.Count - 1){
            CurrentQuestNum++;
            logMan.Invoke("PlayLog",0.5f);
        }else{
            ObjectFactory.NewNote();
        }
    }

    public void ClearQuests(){
        logMan.ps.ClearAllSounds();
        foreach (GameObject quest in mainQuests){
            // Hiding a quest leaves its invokes running, so its goal checks are cancelled too.
            quest.GetComponent<QuestParent>().CancelInvoke();
            quest.SetActive(false);
        }
    }

    public void EndGame(){
        if(GetComponentInParent<SaveMan>().current.lastCore == 0){
            GetComponentInParent<LvMan>().StartCoroutine("FinalDeathCorout");
        }
    }
}
