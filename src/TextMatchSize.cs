/*
 * Copies the font size of another Text onto this object's Text once at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextMatchSize : MonoBehaviour {

    public Text textToMatch;
    
    void Start () {
        GetComponent<Text>().fontSize = textToMatch.fontSize;
    }
}
