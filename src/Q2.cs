/*
 * Quest step that polls the saved credits once a second, starting immediately, and finishes once
 * they reach creditGoal.
 */
using UnityEngine;

public class Q2 : QuestParent
{
    public int creditGoal;
    SaveMan svMan;

    protected override void OnEnable()
    {
        base.OnEnable();
        svMan = gameObject.GetComponentInParent<SaveMan>();
        InvokeRepeating("InvokedUpdate", 0f, 1f);
    }

    void InvokedUpdate()
    {
        if(svMan.Credits >= creditGoal)
        {
            Finish();
        }
    }
}
