/*
 * Tracks how many units of each loot type the ship carries, and turns those counts into inventory
 * UI, dropped or sold items and newly spawned pickups. The counts live in the Loot entries of
 * loots, and each change is followed by RefreshUI, which updates the cargo total and, while
 * menuOpen is set, each entry's icon and count. selectedLoot links the info panel to dropping:
 * ChangeInfo(i) sets it, and DropLoot acts on it. SpawnLoot filters loots by the ship's distance
 * and a random score, and SpawnActualLoot creates the chosen pickups. Every spawned or dropped
 * object gets a despawnLoot coroutine that fades it out and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InvMan : MonoBehaviour
{

    /// <summary>
    /// Both are fetched from this GameObject in Start. SellLoop pays into saveMan.Credits, and ps
    /// plays the drop and credit sounds.
    /// </summary>
    SaveMan saveMan;
    PlaySound ps;

    /// <summary>
    /// LvMan.PlayerSpawn assigns this, and DropLoot places dropped items relative to its transform.
    /// </summary>
    [HideInInspector]
	public PlMan plMan;
    public List<Loot> loots;

    /// <summary>
    /// ChangeCargoSpaceUI writes the same total into both texts.
    /// </summary>
    public Text cargoCurrent;
    public Text cargoCurrentConst;

    /// <summary>
    /// While false, RefreshUI(int) updates only the cargo total and the lowest-loot image, and
    /// leaves the per-item slots alone.
    /// </summary>
    [HideInInspector]
	public bool menuOpen;

    private Text LootInfo;

    /// <summary>
    /// -1 means nothing is selected, and DropLoot does nothing while it is negative.
    /// </summary>
    private int selectedLoot = -1;

    public AudioClip creditSFX;
    public AudioClip dropSound;

    /// <summary>
    /// Shows the sprite of the first held entry in list order, and is hidden when the cargo is
    /// empty.
    /// </summary>
    public Image lowestLootImg;

    /// <summary>
    /// When set, the end of SellLoop calls QuestMan.EndGame.
    /// </summary>
    public bool alteredAntimatter;

    /// <summary>
    /// Only spawned pickups are added, not dropped ones. Destroyed entries become null and are
    /// pruned in SpawnLoot, so only live pickups raise the spawn threshold.
    /// </summary>
    private List<GameObject> lootCount = new List<GameObject>();

    /// <summary>
    /// Stops SellLoot from starting a second SellLoop while one is still paying out.
    /// </summary>
    private bool selling;
    
    /// <summary>
    /// Half of LvMan.dist, which is ten times the ship's distance from the origin, so this equals
    /// five times that distance. With no player, LvMan returns -1, and integer division gives 0.
    /// </summary>
    private int dist
    {
        get
        {
            return gameObject.GetComponent<LvMan>().dist / 2;
        }
    }

    /// <summary>
    /// One loot type. item is the prefab to instantiate, display is the inventory slot that needs
    /// "Image" and "Text" children, and the spawn bounds are compared against dist.
    /// </summary>
    [System.Serializable]
	public class Loot
    {
        public string name;
        public GameObject item;
        public int held;
        public GameObject display;
        public int value;
        public float minSpawnDist;
        public float maxSpawnDist;
        public string description;
    }

    /// <summary>
    /// Recomputed on every read by summing held over all entries.
    /// </summary>
    public int totalLoot
    {
        get
        {
            int i = 0;
            foreach (Loot l in loots)
            {
                i += l.held;
            }
            return i;
        }
    }

    // Use this for initialization
    void Start()
    {
        // ChangeInfo writes to LootInfo, so it depends on this lookup having run.
        LootInfo = transform.FindChild("Menu/MenuWindow/Tabs/TabInventory/Information/Text").GetComponent<Text>();
        saveMan = gameObject.GetComponent<SaveMan>();
        ps = gameObject.GetComponent<PlaySound>();
    }

    /// <summary>
    /// Selects entry i only if at least one unit is held; otherwise it falls back to the empty info
    /// panel.
    /// </summary>
    public void ChangeInfo(int i)
    {
        if(loots[i].held > 0)
        {
            // The location shows minSpawnDist/2 clamped to 0..10000 and maxSpawnDist/2 unclamped;
            // for example, bounds of 400 and 900 display as "200 - 450".
            LootInfo.text = loots[i].name + "\nValue:\n" + loots[i].value + " credits" +
            "\nLocated:\n" + Mathf.Clamp(loots[i].minSpawnDist / 2, 0, 10000) + " - " + loots[i].maxSpawnDist / 2 +
            "\nDescription:\n" + loots[i].description;
            selectedLoot = i;
        }
        else
        {
            ChangeInfo();
        }
    }
    /// <summary>
    /// Clearing the selection here also makes DropLoot a no-op until another item is chosen.
    /// </summary>
    public void ChangeInfo()
    {
        LootInfo.text = "ITEM INFORMATION";
        selectedLoot = -1;
    }



    //drop the first held item
    public void QuickEject()
    {
        // Ignores the current selection, picks the first held entry in list order, and leaves that
        // entry selected after the drop.
        for (int i = 0; i < loots.Count; i++)
        {
            if(loots[i].held > 0)
            {
                selectedLoot = i;
                DropLoot();
                return;
            }
        }
    }

    /// <summary>
    /// Removes one unit of the selected type and spawns its prefab behind the ship.
    /// </summary>
    public void DropLoot()
    {
        if(selectedLoot >= 0 && loots[selectedLoot].held > 0)
        {
            ps.NewSound(dropSound);
            loots[selectedLoot].held--;
            // Starts at the ship's x/y, then moves 7 units against the ship's up direction, with a
            // random depth between -3 and -2.
            Vector3 spawnPos = new Vector3(plMan.transform.position.x, plMan.transform.position.y, Random.Range(-3f, -2f)) - plMan.transform.up * 7;
        	GameObject ore = Instantiate(loots[selectedLoot].item, spawnPos, Quaternion.Euler(0, 0, Random.Range(0f, 360f))) as GameObject;
           
            // Marks the object so that picking it up again does not add to MineralsCollected in
            // LootMan. Dropped objects are not added to lootCount.
            ore.GetComponent<LootMan>().droppedByPlayer = true;
            StartCoroutine("despawnLoot", ore);

            // Re-running ChangeInfo on the same index clears the selection once the last unit has
            // been dropped.
            ChangeInfo(selectedLoot);

            RefreshUI();
        }
    }

    

    /// <summary>
    /// Sets the cargo total, then shows the first held entry's slot sprite, or hides the image when
    /// nothing is held.
    /// </summary>
    public void ChangeCargoSpaceUI()
    {
        cargoCurrent.text = cargoCurrentConst.text = totalLoot.ToString();

        if(totalLoot > 0)
        {
            lowestLootImg.gameObject.SetActive(true);
            foreach(Loot l in loots)
            {
                if(l.held > 0)
                {
                    lowestLootImg.sprite = l.display.transform.FindChild("Image").GetComponent<Image>().sprite;
                    break;
                }
            }
        }
        else
        {
            lowestLootImg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A held entry's slot is tinted white and labelled "x" plus its count; an empty entry's slot
    /// is blacked out with no label.
    /// </summary>
    public void RefreshUI(int index)
    {
        ChangeCargoSpaceUI();

        if (menuOpen)
        {
            if(loots[index].held > 0)
            {
                loots[index].display.transform.FindChild("Image").GetComponent<Image>().color = Color.white;
                loots[index].display.transform.FindChild("Text").GetComponent<Text>().text = "x" + loots[index].held;
            }
            else
            {
                loots[index].display.transform.FindChild("Image").GetComponent<Image>().color = Color.black;
                loots[index].display.transform.FindChild("Text").GetComponent<Text>().text = string.Empty;
            }
        }
    }
    /// <summary>
    /// Refreshes every entry; ChangeCargoSpaceUI runs once per entry along the way.
    /// </summary>
    public void RefreshUI()
    {
        for (int i = 0; i < loots.Count; i++)
        {
            RefreshUI(i);
        }
    }

    /// <summary>
    /// Zeroes every count without paying or dropping anything; LvMan.FinishSession calls this at
    /// the end of a run.
    /// </summary>
    public void ClearLoot()
    {
        foreach (Loot l in loots)
        {
            l.held = 0;
            RefreshUI(loots.IndexOf(l));
        }
    }

    /// <summary>
    /// selling is set inside SellLoop, so a second call while a sale is running is ignored.
    /// </summary>
    public void SellLoot()
    {
        if (!selling)
        {
            StartCoroutine("SellLoop");
        }
    }

    /// <summary>
    /// Sells the entries in list order, one unit every 0.2 s; for example, 3 units worth 50 each
    /// add 150 credits over about 0.6 s. selling stays true until every entry has been processed.
    /// </summary>
    IEnumerator SellLoop()
    {
        selling = true;
        for (int i = 0; i < loots.Count; i++)
        {
            // The count is copied first so held can drop during the loop; a unit dropped meanwhile
            // is not paid. Each unit pays one value after a 0.2 s wait, so 5 units take about 1 s.
            int toSell = loots[i].held;
            while(toSell > 0 && loots[i].held > 0)
            {
                loots[i].held--;
                saveMan.Credits += loots[i].value;
                RefreshUI(i);
                ps.NewSound(creditSFX);
                yield return new WaitForSeconds(0.2f);

                toSell--;
            }
        }
        selling = false;

        if (alteredAntimatter)
        {
            GetComponentInChildren<QuestMan>().EndGame();
        }
    }



    //SPAWN LOOT
    public void SpawnLoot(GameObject spawnPoint, int loop)
    {
        //sorting through list for all the options of loot that can spawn
        List<Loot> fil = new List<Loot>();

        

        // Bounds are exclusive, so a type whose minSpawnDist equals dist is not eligible.
        foreach(Loot l in loots)
        {
            if(dist > l.minSpawnDist && dist < l.maxSpawnDist)
            {
                fil.Add(l);
            }
        }

        

        //counting loot on screen of each type
        List<Loot> remain = new List<Loot>();

        foreach(Loot l in fil)
        {
            // r is half the range width, d is its midpoint and o is the offset from it, so the
            // base score falls from 3 at the midpoint to 0 at either edge, plus a random value
            // from 0 to 23.
            float r = (l.maxSpawnDist - l.minSpawnDist) / 2f;
            float d = r + l.minSpawnDist;
            float o = Mathf.Abs(dist - d);
            float power = (1 - (o / r)) * 3 + Random.Range(0f, 23f);

            lootCount.RemoveAll(item => item == null);

            // The threshold is 16, plus 0.4 per live spawned pickup, plus 0.75 per eligible type.
            // At a midpoint with 5 pickups and 2 eligible types it is 19.5, so the random part
            // must exceed 16.5, which happens about 28% of the time.
            if (power > 16 + lootCount.Count * 0.4f + fil.Count * 0.75f)
            {
                remain.Add(l);
            }
        }

        
        
        //choosing loot to finally spawn
        while(loop > 0)
        {
            loop--;
            if(remain.Count > 0)
            {
                // Picks from remain at random without replacement, so each type spawns at most
                // once per call. Fewer than loop objects appear when remain runs out.
                int num = Random.Range(0, remain.Count);
                SpawnActualLoot(remain[num], spawnPoint.transform);
                remain.RemoveAt(num);
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Creates the pickup at the spawn point's x/y with a random depth and the spawn point's
    /// rotation.
    /// </summary>
    void SpawnActualLoot(Loot chosenLoot, Transform spawnPoint)
    {
        GameObject ore = Instantiate(chosenLoot.item,
        new Vector3(spawnPoint.position.x, spawnPoint.position.y, Random.Range(-3f, -2f)), spawnPoint.rotation) as GameObject;

        // Parented to the spawn point's parent rather than to the spawn point itself.
        ore.transform.SetParent(spawnPoint.transform.parent);

        lootCount.Add(ore);

        StartCoroutine("despawnLoot", ore);
    }

    /// <summary>
    /// After 8 s, a pickup that still exists fades out and is destroyed. Each step removes 0.05
    /// alpha every 0.05 s, so the fade takes about 20 steps, or 1 s. l is checked after each wait
    /// because a pickup can be destroyed mid-fade.
    /// </summary>
    IEnumerator despawnLoot(GameObject l)
    {
        yield return new WaitForSeconds(8);

        if (l)
        {
            // Objects whose LootMan index is 11 skip the fade and are destroyed at once.
            if (l.GetComponent<LootMan>().index != 11)
            {
                SpriteRenderer spR = l.GetComponent<SpriteRenderer>();
                float alpha = 1;
                // Setting the colour to white with the new alpha replaces any tint the sprite had.
                while (l && spR.color.a > 0)
                {
                    alpha -= 0.05f;
                    yield return new WaitForSeconds(0.05f);
                    if (l)
                    {
                        spR.color = new Color(1, 1, 1, alpha);
                    }
                    else { break; }
                }
            }

            if (l)
            {
                Destroy(l);
            }
        }
    }
}
