/*
 * Quest step that checks once a second whether the player's hull is above 90 percent. The player
 * is looked up at LvMan/player until found; the helper images turn yellow when the step starts and
 * white when it finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Q1 : QuestParent {

    private PlMan player;
    public System.Collections.Generic.List<Image> helpers = new System.Collections.Generic.List<Image>();
    protected override void OnEnable()
    {
        base.OnEnable();
        InvokeRepeating("InvokedUpdate", 0f, 1f);
        foreach (Image imgc in helpers)
        {
            imgc.color = Color.yellow;
        }

    }

    void InvokedUpdate()
    {
        if (player)
        {
            if (player.HullPercent > 90)
            {
                foreach (Image imgc in helpers)
                {
                    imgc.color = Color.white;
                }
                Finish();
            }
        }
        else if (GameObject.Find("LvMan/player")) player = GameObject.Find("LvMan/player").GetComponent<PlMan>();
    }
}
