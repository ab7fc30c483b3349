/*
 * Controls a core's docking area. When the player enters its trigger, it records the core as the
 * last visited, opens the shop, stops asteroid spawning, blocks teleporting and pulls the player
 * toward the centre. Leaving reverses this and saves the game. At start it tints the core sprite
 * and a faint boundary with the core colour, adds a slight spin and a sound player, and shows the
 * closed shop state. plMan must be assigned before the player enters.
 */
using UnityEngine;
using System.Collections;

public class baseMan : MonoBehaviour {

    [HideInInspector] public PlMan plMan;
    PlaySound ps;
    public AudioClip soundEnterExit;
    AstSpawn astSpawn;
    HudMan hudMan;
    public Color coreColour;

    public int coreNum;
    public GameObject shopUnavailable;
    public GameObject shopMain;

    public GameObject lootEject;
    public GameObject lootSell;

    void Awake () {
        astSpawn = FindObjectOfType<AstSpawn>();
        hudMan = FindObjectOfType<HudMan>();
    }

	void Start () {
        float bTrans = 0.2f;

        transform.parent.parent.FindChild("Shine/Main/Core").gameObject.GetComponent<SpriteRenderer>().color = coreColour;

        Color c = coreColour;
        transform.parent.parent.FindChild("BoundaryColour").gameObject.GetComponent<SpriteRenderer>().color = new Color(c.r,c.g,c.b,bTrans);

        gameObject.AddComponent<RandomForce>();

        ps = gameObject.AddComponent<PlaySound>();
        ShopOpen(false);
	}

    void OnTriggerEnter2D(Collider2D coll){
        if(coll.tag == "Player"){
            GetComponentInParent<SaveMan>().current.lastCore = coreNum;
            EnterExit(true);
        }
    }
    void OnTriggerExit2D(Collider2D coll){
        if(coll.tag == "Player"){
            EnterExit(false);
            GetComponentInParent<SaveMan>().Save();
        }
    }
    public void EnterExit(bool entering){
        hudMan.MenuSwitch(entering);
        astSpawn.active = !entering;
        plMan.canTele = !entering;

        if(entering){
            StartCoroutine("SendGravity",plMan.gameObject.GetComponentInChildren<Rigidbody2D>());
        }else{StopCoroutine("SendGravity");}

        ShopOpen(entering);   

        if(entering){
            ps.NewSound(soundEnterExit);
        }
    }

    IEnumerator SendGravity(Rigidbody2D rb){
        while(true){
            // Every 0.1 seconds the player is pushed toward the core by 20 times the offset times
            // smoothDeltaTime, so the pull grows with distance.
            rb.AddForce((gameObject.transform.position - rb.transform.position) * 20 * Time.smoothDeltaTime,ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.1f);
        }
    }

    void ShopOpen(bool open){
        shopMain.SetActive(open);
        shopUnavailable.SetActive(!open);
        lootSell.SetActive(open);
        lootEject.SetActive(!open);
    }
}
