/*
 * Quest step that checks once a second, starting immediately, and finishes once the inventory
 * holds at least one item in loot slot 11.
 */
using UnityEngine;

public class Q3 : QuestParent
{

    InvMan invMan;
    protected override void OnEnable()
    {
        base.OnEnable();
        invMan = GetComponentInParent<InvMan>();
        InvokeRepeating("InvokedUpdate", 0f, 1f);
    }

    void InvokedUpdate()
    {
        if (invMan.loots[11].held > 0)
        {
            // This does not cancel InvokeRepeating; Finish does.
            StopCoroutine("InvokedUpdate");
            Finish();
        }
    }

}
