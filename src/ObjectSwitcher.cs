/*
 * Shows one chosen child of objParent at a time: SwitchObj hides all children and then activates
 * the given object. Start shows the first child.
 */
using UnityEngine;

public class ObjectSwitcher : MonoBehaviour
{
    public GameObject objParent;

    void Start ()
    {
        SwitchObj(objParent.transform.GetChild(0).gameObject);
    }

    public void HideChilderen()
    {
        int t = objParent.transform.childCount;

        for (int i = 0; i < t; i++)
        {
            objParent.transform.GetChild(i).gameObject.SetActive(false);
        }
    }
    
    public void SwitchObj(GameObject obj)
    {
        HideChilderen();

        obj.SetActive(true);
    }
}
