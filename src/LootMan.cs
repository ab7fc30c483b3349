/*
 * A pickup that is pushed off in a random direction and spin when it appears, and that reports
 * itself to the ship on contact. Only pickups not dropped by the player add to MineralsCollected.
 */
using UnityEngine;

public class LootMan : MonoBehaviour {

    public int index;
    public bool droppedByPlayer;

    // Use this for initialization
    void Start ()
    {
        // Impulse is random between -1.5 and 1.5 on each axis, and torque is random between -0.5
        // and 0.5.
        GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(-1.5f, 1.5f)), ForceMode2D.Impulse);
        GetComponent<Rigidbody2D>().AddTorque(Random.Range(-0.5f, 0.5f), ForceMode2D.Impulse);
    }
    

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.GetComponent<PlMan>())
        {
            coll.gameObject.GetComponent<PlMan>().PickUpLoot(index, gameObject);

            if(!droppedByPlayer)
                GetComponentInParent<SaveMan>().MineralsCollected++;
        }
    }
}
