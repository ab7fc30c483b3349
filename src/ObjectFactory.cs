/*
 * Gives static access to a single instance, set in Awake, that creates notification notes under
 * Menu/NoteHolder. NewNote therefore needs Awake to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectFactory : MonoBehaviour
{
    public static ObjectFactory instance;

    static Transform top;
    
    public AudioClip achiUnlocked;
    
    public GameObject noteObject;

    private void Awake()
    {
        instance = this;
        top = gameObject.transform;
    }

    public static void NewNote(string t)
    {
        GameObject obj = (GameObject)Instantiate(instance.noteObject);

        // Uppercases and brackets the text, so "done" becomes "[DONE]".
        t = t.ToUpper();
        t = '[' + t + ']';

        obj.GetComponent<Text>().text = t;

        obj.transform.SetParent(top.FindChild("Menu/NoteHolder"), false);
    }
    public static void NewNote()
    {
        NewNote("Error - dev is a moron");
    }
}
