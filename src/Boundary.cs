/*
 * Destroys any object whose collider leaves this trigger area.
 */
using UnityEngine;

public class Boundary : MonoBehaviour {
    void OnTriggerExit2D(Collider2D coll) {
        Destroy(coll.gameObject);
    }
}
