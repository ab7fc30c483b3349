/*
 * Points a ring at a settable target position and, if a text element exists, shows the distance to
 * it; subclasses extend Start and Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPSTargeted : MonoBehaviour {

    [HideInInspector]
    public GameObject player;

    public Text distText;

    GameObject ring;

    public Vector3 target;

    /// <summary>
    /// The property is write-only, and each set looks up the Ring/Point image by path.
    /// </summary>
    public Color targetColour{
        set {
            gameObject.transform.FindChild("Ring/Point").gameObject.GetComponent<Image>().color = value;
        }
    }

    virtual protected void Start () {
        ring = gameObject.transform.FindChild("Ring").gameObject;
        if (gameObject.transform.FindChild("Text")) {
            distText = gameObject.transform.FindChild("Text").GetComponent<Text>();
        }
    }
	
	virtual protected void Update () {
        if (player) {
            int mag;
            Vector3 dirVec = target - player.transform.position;
            mag = (int)(dirVec.magnitude * 10);
            dirVec.Normalize();
            float ang = Mathf.Atan2(dirVec.y, dirVec.x) * Mathf.Rad2Deg;
            ring.transform.rotation = Quaternion.Euler(0f, 0f, ang - 90);
            mag = mag / 2;
            if (distText) {
                // The readout is five times the distance minus 100, so 100 units reads 0400 and
                // anything within 20 units goes negative.
                distText.text = (mag - 100).ToString("0000");
            }
        }
    }
}
