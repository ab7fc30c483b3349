/*
 * Fades a notification text in, holds it, fades it out, and then destroys it. On start, it
 * destroys earlier sibling notes so that only the newest one shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoteMan : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // Time is counted in 0.3 s transition units, so the 1 s hold becomes about 3.33 units.
        // Fading in takes 1 unit; from about 2.33 the alpha is 4.33 minus time, reaching 0 at
        // about 4.33, and the note is destroyed after about 5.33.
        timeHold /= timeTrans;
        sprite = GetComponent<Text>();
        sprite.color = new Color(1, 1, 1, 0);

        DestroySiblings();
	}
    public void DestroySiblings()
    {
        // Destroys every child of the parent except the last one. That last child is this note
        // when it was the most recently added.
        int c = transform.parent.childCount;
        for (int i = 0; i < c - 1; i++)
        {
            Destroy(transform.parent.GetChild(i).gameObject);
        }
    }

    float time = 0;
    Text sprite;

    float timeTrans = 0.3f;
    float timeHold = 1;

    // Update is called once per frame
    void Update () 
    {
        time += Time.deltaTime / timeTrans;

        float alpha;
        if (time > 1)
        {
            if (time < timeHold - 1)
            {
                return;
            }
            else
            {
                alpha = (timeHold + 1 - time);

                if(time > timeHold + 2)
                {
                    DestroySelf();
                    return;
                }
            }
        }
        else
        {
            alpha = time;
        }
        
        sprite.color = new Color(1, 1, 1, alpha);
    }

    public void DestroySelf()
    {
		Destroy(gameObject);
    }
}
