//---PLAYER CONTROLLER
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;





/// <summary>
/// Player ship behaviour: hull and energy stats with their HUD bars and warning colours, physics
/// drag, weapon firing through gun points, paid or free refills, collision damage, loot pickup,
/// death, and the teleport-home sequence.
/// </summary>
public class PlMan : MonoBehaviour
{
    //-----------------------------------
    //---MOVEMENT VARS
    //-----------------------------------
    public float accelSpeed = 0;
    public float turnSpeed = 0;
    /// <summary>
    /// Multiplied by the current speed each frame to give the rigidbody's linear drag, so faster
    /// ships are slowed harder.
    /// </summary>
    public float accelDrag = 0;

    /// <summary>
    /// Subtracted from Energy every frame in Update and added to the thruster volume, so any
    /// non-zero value both drains energy and makes the engine louder.
    /// </summary>
    [HideInInspector]
    public float thrustAmount = 0;
    public float ambientThrustSound = 0;
    /// <summary>
    /// Found by name in Awake; it receives PlayerDeath and PlayerSpawn, supplies the bar height and
    /// gives the teleport destination.
    /// </summary>
    private LvMan lvMan;

    //---
    //---SOUNDS
    //---
    public List<AudioClip> sounds;
    private PlaySound playSound;

    //-----------------------------------
    //---WEAPON VARS
    //-----------------------------------
    [HideInInspector]
    public bool firing;
    /// <summary>
    /// Cleared by Reload for the weapon's reload time; Fire does nothing while it is false.
    /// </summary>
    private bool fireReady = true;
    /// <summary>
    /// Counts shots and is taken modulo gunPoints.Count to pick the muzzle, so shots cycle through
    /// the gun points.
    /// </summary>
    private int currentGun = 1;
    /// <summary>
    /// Index into wepMan.weapons for both the shot's energy cost and its reload time.
    /// </summary>
    [HideInInspector]
    public int gunIndex;
    public List<Transform> gunPoints;

    //-------
    //---STATS VARS
    //-------
    private bool damageable;
    public float hull;
    private float energy;
    public int maxCargo;
    private RectTransform hullRect;
    private Image hullHolderImg;
    private Image hullBtnImage;
    private RectTransform energyRect;
    private Image energyHolderImg;
    private Image energyBtnImage;
    private Text energyText;
    private RectTransform energyTextRect;
    public AudioClip lowHullSound;
    public AudioClip lowEnergySound;


    /// <summary>
    /// Taken from this object's AudioSource in Start; Update drives its volume.
    /// </summary>
    [HideInInspector]
    public AudioSource thrusterAudio;
    //--COMPENENT VARS
    private Rigidbody2D phys;
    public GameObject hitExplosionPrefab;
    public bool hudActive = false;// REMNANT, CAN BE USED TO CONTROL IF PLAYER UPDATES STAT UI
    //Script References
    private WeaponMan wepMan
    {
        // Each of these properties searches up the hierarchy on every access rather than caching
        // the result.
        get { return GetComponentInParent<WeaponMan>(); }
    }
    private SaveMan saveMan
    {
        get { return GetComponentInParent<SaveMan>(); }
    }
    private ShopMan shopMan
    {
        get { return GetComponentInParent<ShopMan>(); }
    }
    private InvMan invMan
    {
        get { return GetComponentInParent<InvMan>(); }
    }

    //---GETTERS----
    public float speed;
    public float MaxHull
    {
        // The maximum comes from the shop's upgrade table at the saved hull level, so it follows
        // that level whenever it changes.
        get { return shopMan.hullUpgrades[saveMan.current.hullLv].value; }
    }
    public float Hull // the ship hull, controlls the different hull levels and ui elements
    {
        get { return hull; }
        set
        {
            if (!damageable) return;
            // A value at or below zero calls lvMan.PlayerDeath and leaves hull as it was; anything
            // above MaxHull is clamped to it. The bar is redrawn in every case.
            if (value <= 0) lvMan.PlayerDeath();
            else if (value >= MaxHull) hull = MaxHull;
            else hull = value;

            RefreshHullUI();
        }
    }
    public float HullPercent // percentage of hull value
    {
        // Example: hull 30 of MaxHull 120 gives 25.
        get { return (hull / MaxHull) * 100; }
    }
    public float MaxEnergy
    {
        get { return shopMan.energyUpgrades[saveMan.current.energyLv].value; }
    }
    public float Energy // the ship energy, controlls the different energy levels and ui elements
    {
        get { return energy; }
        set
        {
            if (!damageable) return;
            if (value <= 0) lvMan.PlayerDeath();
            else if (value >= MaxEnergy) energy = MaxEnergy;
            else energy = value;

            RefreshEnergyUI();
        }
    }
    public float EnergyPercent // percentage of energy value
    {
        get { return (energy / MaxEnergy) * 100; }
    }


    /// <summary>
    /// Assigning each stat to itself runs its setter, which re-clamps against the current maximum
    /// and redraws the bar; nothing happens while damageable is false.
    /// </summary>
    public void RefreshUI() // triggers value changes for player UI
    {
        Energy = Energy;
        Hull = Hull;
    }


    private float rectHeight
    {
        get { return lvMan.rectHeight; }
    }




    Animator anim
    {
        get { return gameObject.GetComponent<Animator>(); }
    }



    # region StatFuncs
    /// <summary>
    /// Each pass waits one second, turns the bars orange below 50 percent, then waits another
    /// second and re-reads the value before turning red and playing the warning below 25 percent. A
    /// pass lasts two or three seconds, and the bars go white once the value is at 50 percent or
    /// more.
    /// </summary>
    IEnumerator CheckHullLevel()
    {
        while(true)
        {
            yield return new WaitForSeconds(1);
            if (HullPercent < 50) // UI goes orange
            {
                hullBtnImage.color = hullHolderImg.color = new Color(1, 0.5f, 0);
                yield return new WaitForSeconds(1);
                if (HullPercent < 25) // UI goes red
                {
                    hullBtnImage.color = hullHolderImg.color = new Color(1, 0f, 0f);
                    playSound.NewSound(lowHullSound);
                }
            }
            else hullBtnImage.color = hullHolderImg.color = new Color(1, 1, 1);
            yield return new WaitForSeconds(1);
        }
    }
    IEnumerator CheckEnergyLevel()
    {
        // Same cycle as the hull check, offset by an extra second at the start.
        yield return new WaitForSeconds(1);
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (EnergyPercent < 50) // UI goes orange
            {
                energyBtnImage.color = energyHolderImg.color = new Color(1, 0.5f, 0);
                yield return new WaitForSeconds(1);
                if (EnergyPercent < 25) // UI goes red
                {
                    playSound.NewSound(lowEnergySound);
                    energyBtnImage.color = energyHolderImg.color = new Color(1, 0f, 0f);
                }
            }
            else energyBtnImage.color = energyHolderImg.color = new Color(1, 1, 1);
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// StopCoroutine with a name only stops coroutines started by that name, which is how Start
    /// launches both checks. Only the holder images are reset; the button images keep their last
    /// colour.
    /// </summary>
    public void StopDangerCoroutes()
    {
        StopCoroutine("CheckHullLevel");
        hullHolderImg.color = new Color(1, 1, 1);
        StopCoroutine("CheckEnergyLevel");
        energyHolderImg.color = new Color(1, 1, 1);
    }

    void RefreshHullUI() // refreshes the UI
    {
        if (hudActive)
        {
            // The fill's top edge is lowered by the empty share of the bar height. Example:
            // rectHeight 200 and hull 75 of 100 give an offset of -50.
            hullRect.offsetMax = new Vector2(0, -rectHeight * (1 - hull / MaxHull));
        }
    }
    void RefreshEnergyUI()
    {
        if (hudActive)
        {
            // The "0000" format rounds to a whole number and pads to four digits, so 75.6 shows as
            // 0076.
            energyText.text = energy.ToString("0000");
            Vector2 offset = new Vector2(0, -rectHeight * (1 - energy / MaxEnergy));
            energyRect.offsetMax = offset;
            energyTextRect.offsetMax = offset;
            // Giving both corners the same offset moves the text holder without resizing it, so
            // the label travels with the top of the fill.
            energyTextRect.offsetMin = offset;
        }
    }

    #endregion //StatFuncs

    //-----------------------------------
    //---START AND UPDATE
    //-----------------------------------
    void Awake()
    {
        // These scene objects must exist under these names when Awake runs, otherwise GetComponent
        // is called on null.
        lvMan = GameObject.Find("LvMan").GetComponent<LvMan>();
        hullRect = GameObject.Find("Hull/Mask/Fill").GetComponent<RectTransform>();
        hullHolderImg = GameObject.Find("Hull/Holder").GetComponent<Image>();
        hullBtnImage = lvMan.hullBtnImage;

        energyRect = GameObject.Find("Energy/Mask/Fill").GetComponent<RectTransform>();
        energyHolderImg = GameObject.Find("Energy/Holder").GetComponent<Image>();
        energyBtnImage = lvMan.energyBtnImage;
        energyText = GameObject.Find("Energy/TextHolder/Text").GetComponent<Text>();
        energyTextRect = GameObject.Find("Energy/TextHolder").GetComponent<RectTransform>();
        // Adds a fresh PlaySound component to this object, used for all the player's sound
        // effects.
        playSound = gameObject.AddComponent<PlaySound>();

    }
    void Start()
    {
        // Must come before the Energy and Hull assignments below, because their setters ignore
        // writes while it is false.
        damageable = true;
        hudActive = true;

        // MaxEnergy and MaxHull read saveMan.current levels, so the stats are filled only after
        // the game is loaded.
        GetComponentInParent<ShopMan>().LoadGame();

        Energy = MaxEnergy;
        Hull = MaxHull;
        //---
        phys = gameObject.GetComponent<Rigidbody2D>();


        ambientThrustSound = 0.1f;
        thrusterAudio = gameObject.GetComponent<AudioSource>();
        StartCoroutine("CheckHullLevel"); // check hull level every X seconds
        StartCoroutine("CheckEnergyLevel");



    }

    /// <summary>
    /// Energy is drained by thrustAmount once per frame, and the thruster volume is thrustAmount
    /// plus the 0.1 ambient level set in Start.
    /// </summary>
    void Update()
    {


        // Drag rises with speed: speed 10 with accelDrag 0.02 gives 10 × 0.02 − 0.05 = 0.15.
        speed = phys.velocity.magnitude; // calculates the current speed of the player
        // Friction------------
        phys.drag = speed * accelDrag - 0.05f;
        // Example: angular velocity 70 gives 70 / 7 − 0.5 = 9.5.
        phys.angularDrag = Mathf.Abs(phys.angularVelocity) / 7 - 0.5f;

        //Energy loss
        Energy -= thrustAmount;

        //SOUND STUFF
        thrusterAudio.volume = thrustAmount + ambientThrustSound;

    }
    //-----------------------------------
    //---SERVICES
    //-----------------------------------
    public void Recharge(float amount, bool free) // recharge the player energy
    {
        // A paid request is ignored while a recharge is running; a free one always starts another
        // loop.
        if (doingRecharge && !free) return;
        float newNrg;

        if (Energy + amount > MaxEnergy)
            newNrg = MaxEnergy;
        else
            newNrg = Energy + amount;

        // The price is a tenth of the energy actually added, truncated. Example: MaxEnergy 1000,
        // Energy 400 and a full request give 600 × 0.1 = 60 credits. A paid refill starts only if
        // AttemptPay accepts the cost.
        int cost = (int)((newNrg - Energy) * 0.1f);

        if (free)
            StartCoroutine(RechargeLoop(newNrg));

        else if (saveMan.AttemptPay(cost))
            StartCoroutine(RechargeLoop(newNrg));
    }
    public void Recharge(bool free)
    {
        // Requesting MaxEnergy always clamps the target to a full tank.
        Recharge(MaxEnergy, free);
    }
    bool doingRecharge;
    public UnityEngine.AudioClip regenSFXStart;
    public UnityEngine.AudioClip regenSFXEnd;
    IEnumerator RechargeLoop(float end) // loop that builds the player energy for a given amount (end)
    {
        doingRecharge = true;
        playSound.NewSound(regenSFXStart);
        // Stops one unit short of the target. Each frame adds (MaxEnergy − 0.8 × Energy) / 100:
        // with MaxEnergy 1000 and Energy 500 that is 6, shrinking as energy rises, and the setter
        // clamps at the maximum.
        while (Energy < end - 1)
        {

            Energy += (MaxEnergy - Energy * 0.8f) / 100f;

            yield return null;
        }
        playSound.NewSound(regenSFXEnd);
        doingRecharge = false;

    }

    public void Repair(float amount, bool free) // repair the player hull
    {
        if (doingRepair && !free) return;

        float newHull;
        if (Hull + amount > MaxHull)
            newHull = MaxHull;
        else
            newHull = Hull + amount;

        // Repairs cost 0.08 per hull point. Example: hull 250 of 500 repaired fully costs 250 ×
        // 0.08 = 20.
        int cost = (int)((newHull - Hull) * 0.08f);

        if (free)
            StartCoroutine(RepairLoop(newHull));

        else if (saveMan.AttemptPay(cost))
            StartCoroutine(RepairLoop(newHull));


    }
    public void Repair(bool free)
    {
        Repair(MaxHull, free);
    }
    bool doingRepair;
    IEnumerator RepairLoop(float end) // loop that builds the player hull up to a given amount (end)
    {
        // The maximum is read once, so the step size uses the value from the start of the repair.
        // This loop runs until Hull reaches the target exactly, which the clamp at MaxHull allows
        // for a full repair.
        float maxHull = MaxHull;
        doingRepair = true;
        playSound.NewSound(regenSFXStart);
        while (Hull < end)
        {

            Hull += (maxHull - Hull * 0.8f) / 100f;


            yield return null;
        }
        playSound.NewSound(regenSFXEnd);
        doingRepair = false;
    }
    void OnCollisionEnter2D(Collision2D coll) // makes the player take damage
    {
        if (coll.gameObject.tag == "enemy")
        {
            // Only enemy hits faster than 8 units per second cause damage.
            if (coll.relativeVelocity.magnitude > 8)
            {
                // Damage grows with impact speed and the enemy's starting health: speed 10 against
                // startHealth 200 gives 20, applied to both the enemy and this hull.
                float damage = coll.relativeVelocity.magnitude * coll.gameObject.GetComponent<EnemyMan>().startHealth / 100;
                float instanceScale = Mathf.Clamp01(coll.gameObject.GetComponent<Rigidbody2D>().mass / 1500);
                GameObject hitExp = Instantiate(hitExplosionPrefab, coll.contacts[0].point, Quaternion.identity) as GameObject;
                // Mass sets the effect size, clamped to at least 0.2 and scaled by 1.4: mass 750
                // gives 0.5 then 0.7; mass 150 gives 0.1 then 0.28, while the volume below keeps
                // the unclamped 0.1.
                float scale = Mathf.Clamp(instanceScale, 0.2f, 1) * 1.4f;
                hitExp.transform.FindChild("Effect").transform.localScale = new Vector3(scale, scale, scale);
                hitExp.GetComponent<AudioSource>().volume = instanceScale;

                if (coll.gameObject.tag == "enemy")
                {
                    coll.gameObject.GetComponentInParent<EnemyMan>().Health -= damage;
                }
                Hull -= damage;
            }
        }
    }

    public void PickUpLoot(int index, GameObject coll)
    {
        // Loot is accepted only while the inventory total is below maxCargo, and the pickup object
        // is destroyed only when taken. sounds must hold at least one clip.
        if (invMan.totalLoot < maxCargo)
        {
            invMan.loots[index].held++;
            invMan.RefreshUI(index);
            playSound.NewSound(sounds[0]);
            Destroy(coll.gameObject);
        }
        else
        {
            ObjectFactory.NewNote("Inventory Full");
        }
    }

    public void Fire()
    {

        // Reload calls back into Fire, so while firing stays set the ship keeps shooting at the
        // reload rate.
        if (firing)
        {
            firing = true;
            if (fireReady)
            {
                // The shot cost comes from the fired weapon, weapons[gunIndex]. Example: damage 16
                // costs (4 + 1) * 2 = 10 energy.
                float Nrg = (Mathf.Sqrt(wepMan.weapons[gunIndex].bulletVars.damage) + 1) * 2;
                // A shot needs more than twenty times its cost in reserve: with a cost of 10,
                // energy must be above 200.
                if (energy > Nrg * 20)
                {
                    Transform thisPt = gunPoints[currentGun % gunPoints.Count];


                    Energy -= Nrg;


                    wepMan.Fire(gunIndex, thisPt);

                    // The weapon's fireRate is split across gun points: fireRate 0.5 with two gun
                    // points allows a shot every 0.25 seconds.
                    StartCoroutine(Reload(wepMan.weapons[gunIndex].fireRate / gunPoints.Count, gunIndex));
                    currentGun++;

                }
                else
                {
                    ObjectFactory.NewNote("Insufficient Energy");
                }
            }


        }
    }
    IEnumerator Reload(float reloadTime, int index)
    {
        fireReady = false;

        yield return new WaitForSeconds(reloadTime);

        fireReady = true;

        if (firing)
        {
            Fire();
        }
    }
    public void Kill(bool res)
    {
        // Freezes Hull and Energy so no further damage, drain or death call lands; with res set,
        // Respawn is called by name after 7 seconds.
        damageable = false;
        //respawn soon
        anim.Play("explodeShip");
        if (res)
        {
            Invoke("Respawn", 7);
        }
    }
    public void Respawn()
    {
        lvMan.PlayerSpawn();
    }

    public void TeleHome()
    {
        StartCoroutine(TeleCorout());
    }

    /// <summary>
    /// Plays the sound and parents the effect to the ship, waits 3.55 seconds, fades out, waits
    /// until that fade ends, moves to the core position, fades back in, leaves the base, then
    /// removes the effect 6 seconds later.
    /// </summary>
    IEnumerator TeleCorout()
    {
        playSound.NewSound(teleSound);
        GameObject tEffect = Instantiate(teleEffect, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
        tEffect.transform.parent = gameObject.transform;
        yield return new WaitForSeconds(3.55f);
        Fade();
        // fadeable is set true again only at the end of FadeCorout, so this waits for the fade-out
        // to finish before moving; otherwise the second Fade call would be ignored.
        while (!fadeable)
        {
            yield return null;
        }
        transform.position = lvMan.coreTrans();
        Fade();
        lvMan.LeaveBase();
        //destroy the particle
        yield return new WaitForSeconds(6);
        Destroy(tEffect);
    }

    public GameObject teleEffect;
    public AudioClip teleSound;
    bool fadeDirection = false;
    public void Fade()
    {
        // Calls during a running fade are ignored. Each call alternates direction, starting with a
        // fade out.
        if (!fadeable) return;
        fadeable = false;

        // The collider is disabled while fading out and enabled again when fading in.
        GetComponent<Collider2D>().enabled = fadeDirection;
        StartCoroutine(FadeCorout(GetComponent<SpriteRenderer>()));
    }
    bool fadeable = true;
    public bool canTele = true;
    public IEnumerator FadeCorout(SpriteRenderer sprite)
    {

        // This wait is shorter than a typical frame, so each 0.1 alpha step takes about one frame.
        float fSpeed = 0.00066666666f;

        if (!fadeDirection)
        {
            float alpha = 1.0f;

            while (alpha > 0.0f)
            {
                alpha -= 0.1f;
                sprite.color = new Color(1.0f, 1.0f, 1.0f, alpha);
                yield return new WaitForSeconds(fSpeed);
            }
        }
        else
        {
            float alpha = 0.0f;
            while (alpha < 1.0f)
            {
                alpha += 0.1f;
                sprite.color = new Color(1.0f, 1.0f, 1.0f, alpha);
                yield return new WaitForSeconds(fSpeed);
            }
        }

        fadeDirection = !fadeDirection;

        fadeable = true;
    }
}


//---END PLAYER CONTROLLER
