/*
 * A quest step that also switches on altered antimatter when enabled.
 */
using UnityEngine;

public class finalQuest : QuestParent {
    protected override void OnEnable(){
        base.OnEnable();
        GetComponentInParent<SaveMan>().AlteredAntimatter = true;
    }
}
