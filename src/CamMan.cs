/*
 * Follows the player, either snapping to it or easing by deltaTime times speed each frame, and
 * pins z at -10 so the camera stays in front of the 2D scene.
 */
using UnityEngine;

public class CamMan : MonoBehaviour {
    public GameObject player;
    public float speed;
    public bool smooth;

	// Update is called once per frame
	void Update () {
        if (player != null) {
            Vector2 target;
            if (smooth) {
                target = Vector2.Lerp(transform.position, player.transform.position, Time.deltaTime * speed);
            } else {
                target = player.transform.position;
            }

            transform.position = new Vector3(target.x, target.y, -10);
        }

	}
}
