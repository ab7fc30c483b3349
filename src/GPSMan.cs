/*
 * Points a ring toward the world origin and shows the distance to it, multiplied by five, as a
 * four-digit readout.
 */
using UnityEngine;
using UnityEngine.UI;


public class GPSMan : MonoBehaviour {

    [HideInInspector]
    public GameObject player;

    Text distText;

    GameObject ring;

    [HideInInspector]
    public int mag;

    // Use this for initialization
    void Start () {
        distText = gameObject.GetComponentInChildren<Text>();
        ring = gameObject.transform.Find("Ring").gameObject;
    }

    // Update is called once per frame
    void Update () {
        if (player) {
            Vector3 target = Vector3.zero - player.transform.position;
            mag = (int)(target.magnitude * 10);
            target.Normalize();
            float ang = Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg;
            // Subtracting 90 turns the ring's up axis, rather than its x axis, toward the target.
            ring.transform.rotation = Quaternion.Euler(0f,0f, ang - 90);
            mag = mag / 2;
            // A distance of 300 reads 1500; under 20 units the text reads BASE, and from 2000
            // units it shows a random number.
            if (mag < 100) {
                distText.text = "BASE";
            } else if (mag > 9999) {
                distText.text = Random.Range(0, 9999).ToString();
            } else {
                distText.text = mag.ToString("0000");
            }
        }
    }
}
