// The host's part of the game: builds the scene of shared/scene.md with the stand-in engine, with
// every field set and every button wired as the Unity editor would hold them, then activates it as
// a scene load does. Art is a bare Sprite, a sound a silent clip.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the whole game hierarchy in code under an inactive root named LvMan: the managers on the
/// root, then the intro menu, HUD, menu tabs, quests, cores, spawner, camera and credits, plus a
/// second inactive Prefabs root whose objects are handed to managers as templates. The helpers
/// Node, Label, Button, Rect and Circle create children and components; Button also wires an
/// onClick listener and a ClickSound. References are filled in as objects are made, so later
/// sections read fields and locals set by earlier ones, such as lv.gpsT, shop.top, slots,
/// unavailable and main. The root is activated last, after every reference is assigned.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Core i is placed at entry i, the core loop runs over this array's length, and Quest3 is
    /// placed relative to entry 1, so there are five cores.
    /// </summary>
    public static readonly Vector2[] CorePositions =
    {
        new Vector2(0, 0), new Vector2(400, 300), new Vector2(-500, 200), new Vector2(300, -600), new Vector2(-700, -500),
    };

    /// <summary>
    /// Read with the same index as CorePositions in the core loop, so it needs at least as many
    /// entries.
    /// </summary>
    static readonly Color[] CoreColours =
    {
        new Color(0.2f, 0.6f, 1), new Color(1, 0.5f, 0.1f), new Color(0.3f, 1, 0.4f), new Color(0.9f, 0.2f, 0.9f), new Color(1, 0.9f, 0.2f),
    };

    /// <summary>
    /// Button reads this for every button, so Build assigns it before making the first one.
    /// </summary>
    static AudioClip clickSound;

    static AudioClip Clip(string name, float seconds)
    {
        // A mono clip at 8000 samples a second, so the length in samples is seconds times 8000,
        // e.g. 0.1 s gives 800.
        return AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false);
    }

    static GameObject Node(string name, Transform parent, params Type[] components)
    {
        // RectTransform types go to the constructor, so the object starts with one as its
        // transform, which Rect later casts; every other type is added after parenting, in the
        // order given.
        var g = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray());
        // With worldPositionStays false the child keeps its default local position, so it sits at
        // the parent's origin unless the overload below moves it.
        g.transform.SetParent(parent, false);
        foreach (Type t in components.Where(t => t != typeof(RectTransform))) g.AddComponent(t);
        return g;
    }

    static GameObject Node(string name, Transform parent, float x, float y, params Type[] components)
    {
        GameObject g = Node(name, parent, components);
        // Only x and y are given; z is 0 through the two-argument Vector3 constructor.
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    static Text Label(string name, Transform parent)
    {
        // Returns the Text, not its object, so callers can store it in a field directly or nest it
        // under a button, as in Label("Text", Button(...).transform).
        return Node(name, parent, typeof(Text)).GetComponent<Text>();
    }

    static GameObject Button(string name, Transform parent, UnityAction onClick)
    {
        GameObject g = Node(name, parent, typeof(Button));
        g.GetComponent<Button>().onClick.AddListener(onClick);
        // Every button gets a ClickSound carrying the one shared click clip.
        g.AddComponent<ClickSound>().soundFile = clickSound;
        return g;
    }

    static RectTransform Rect(string name, Transform parent, float width, float height)
    {
        // The cast holds only because Node passed RectTransform to the GameObject constructor.
        var rect = (RectTransform)Node(name, parent, typeof(RectTransform)).transform;
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    static CircleCollider2D Circle(GameObject g, float radius, bool trigger)
    {
        var c = g.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// Deactivates the component's object and hands the component back, so creating, deactivating
    /// and assigning fit in one expression.
    /// </summary>
    static T Inactive<T>(T component) where T : Component
    {
        component.gameObject.SetActive(false);
        return component;
    }

    /// <summary>Builds the tree with its root inactive, then activates it as a scene load does.</summary>
    public static GameObject Build()
    {
        clickSound = Clip("click", 0.1f);
        var root = new GameObject("LvMan");
        root.SetActive(false);
        Transform r = root.transform;
        var lv = root.AddComponent<LvMan>();
        var save = root.AddComponent<SaveMan>();
        // SaveMan starts with a fresh GameVars object instead of none.
        save.current = new SaveMan.GameVars();
        save.failPay = Clip("failPay", 0.5f);
        var shop = root.AddComponent<ShopMan>();
        var inv = root.AddComponent<InvMan>();
        inv.creditSFX = Clip("credit", 0.2f);
        inv.dropSound = Clip("drop", 0.3f);
        var wep = root.AddComponent<WeaponMan>();
        wep.fireSounds = new List<AudioClip> { Clip("fire1", 0.2f), Clip("fire2", 0.2f) };
        root.AddComponent<PlaySound>();
        var factory = root.AddComponent<ObjectFactory>();
        factory.achiUnlocked = Clip("achievement", 1);
        lv.dangerSound = Clip("danger", 1);

        // Intro menu with the start and support screens.
        var intro = Node("IntroMenu", r).AddComponent<IntroMenuMan>();
        lv.introMenu = intro.gameObject;
        intro.bg = Node("Bg", intro.transform);
        intro.title = Label("Title", intro.transform);
        intro.screenHolder = Node("ScreenHolder", intro.transform);
        // The assignment inside the expression stores Play as intro.startScreen and keeps its
        // transform for the buttons below.
        Transform play = (intro.startScreen = Node("Play", intro.screenHolder.transform)).transform;
        Label("Text", Button("BtnTesting", play, save.SwitchTesting).transform);
        for (int i = 1; i <= 3; i++)
        {
            // Copied per iteration so each lambda passes its own file 1, 2 or 3; capturing i would
            // make every button pass 4, the value i has after the loop.
            int file = i;
            Button("BtnFile" + i, play, () => save.BtnChooseGame(file));
        }
        Button("BtnStart", play, save.BtnStartGame);
        Button("BtnClear", play, save.BtnClearGame);
        Button("BtnSupport", play, () => intro.SwitchScreen(false));
        GameObject support = intro.supportScreen = Node("Support", intro.screenHolder.transform);
        var purchaser = support.AddComponent<Purchaser>();
        var switcher = support.AddComponent<ObjectSwitcher>();
        support.AddComponent<StartClosed>();
        // Pages is the switcher's objParent and also the parent of Donate and Account, the two
        // objects the page buttons switch to.
        Transform pages = (switcher.objParent = Node("Pages", support.transform)).transform;
        GameObject donate = Node("Donate", pages), account = Node("Account", pages);
        Button("BtnBack", support.transform, () => intro.SwitchScreen(true));
        Button("BtnPage", support.transform, () => intro.btnOpenPage("https://example.org/space-miner"));
        Button("BtnPageDonate", support.transform, () => switcher.SwitchObj(donate));
        Button("BtnPageAccount", support.transform, () => switcher.SwitchObj(account));
        Button("BtnDonate0060", donate.transform, purchaser.BuyConsDon0060);
        Button("BtnDonate0140", donate.transform, purchaser.BuyConsDon0140);
        Button("BtnDonate0300", donate.transform, purchaser.BuyConsDon0300);
        Button("BtnDonate0800", donate.transform, purchaser.BuyConsDon0800);
        Button("BtnRestore", donate.transform, purchaser.RestorePurchases);
        Button("BtnSignIn", account.transform, lv.GoogPlaySignInOut);
        Button("BtnAchievements", account.transform, lv.GoogPlayAchis);
        Button("BtnLeaderboard", account.transform, lv.GoogPlayLeaderboard);

        // HUD: bars, control schemes, GPS readouts.
        Transform hud = Node("HUD", r).transform;
        Transform hull = Node("Hull", hud).transform;
        // Hull and Energy are built alike, a Mask holding a 20 by 200 Fill plus an Image Holder;
        // only Energy gets a text readout.
        Rect("Fill", Node("Mask", hull).transform, 20, 200);
        Node("Holder", hull, typeof(Image));
        Transform energy = Node("Energy", hud).transform;
        Rect("Fill", Node("Mask", energy).transform, 20, 200);
        Node("Holder", energy, typeof(Image));
        Label("Text", Rect("TextHolder", energy, 40, 20));
        // The three control schemes start inactive, and lv.ControlTypes lists them as keyboard,
        // touch, joystick.
        var keyboard = Inactive(Node("Keyboard", hud).AddComponent<KeyboardMan>());
        RectTransform touch = Inactive(Rect("Touchstick", hud, 500, 500));
        touch.localPosition = new Vector3(250, 250);
        var stick = Node("Stick", touch).AddComponent<TouchstickMan>();
        stick.moveRange = 20;
        // The pad is given the TouchstickMan on its own Stick child.
        touch.gameObject.AddComponent<TouchstickPadMan>().touchMan = stick;
        RectTransform joy = Inactive(Rect("Joystick", hud, 300, 300));
        joy.localPosition = new Vector3(250, 250);
        var joyStick = Node("Stick", joy).AddComponent<JoystickMan>();
        // The joystick moves 30 on each axis, against 20 for the touch stick.
        joyStick.moveRangeX = joyStick.moveRangeY = 30;
        lv.ControlTypes = new[] { keyboard.gameObject, touch.gameObject, joy.gameObject };
        Transform gpsBase = Node("GPSBase", hud, typeof(GPSMan)).transform;
        Node("Ring", gpsBase);
        Label("Text", gpsBase);
        foreach (string gps in new[] { "GPSClosest", "GPSQuest" })
        {
            // GPSClosest gets a GPSClosest component and GPSQuest a GPSTargeted; both get the same
            // Ring/Point and Text children.
            Transform g = Node(gps, hud, gps == "GPSClosest" ? typeof(GPSClosest) : typeof(GPSTargeted)).transform;
            Node("Point", Node("Ring", g).transform, typeof(Image));
            Label("Text", g);
        }
        // Found by name after the loop, so this string must match the array above; questMan.gps is
        // later taken from this field.
        lv.gpsT = hud.Find("GPSQuest").GetComponent<GPSTargeted>();
        // Node returns an object, so its transform goes through Inactive, which needs a Component,
        // and the object is read back from it.
        save.alteredAntimatterUI = Inactive(Node("AlteredAntimatter", hud, typeof(Image), typeof(FlickerImage)).transform).gameObject;

        // Menu: the constant bar, notes and the tabbed window.
        var hudMan = Node("Menu", r, typeof(HudMan), typeof(Animator), typeof(PlaySound)).GetComponent<HudMan>();
        Transform menuConst = Node("MenuConst", hudMan.transform).transform;
        keyboard.fireButtonCG = Node("BtnFire", menuConst, typeof(FireButtonMan), typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        hudMan.tabText = Label("Text", Button("BtnMenu", menuConst, hudMan.MenuSwitch).transform);
        hudMan.energyLevel = Node("EnergyLevel", menuConst, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        GameObject quickEject = Button("BtnQuickEject", menuConst, inv.QuickEject);
        // This group sits on the quick-eject button itself, so while it is not interactable
        // Host.Click reports the button as not interactable.
        hudMan.QuickEjectBtn = quickEject.AddComponent<CanvasGroup>();
        inv.lowestLootImg = Node("LowestLoot", quickEject.transform, typeof(Image)).GetComponent<Image>();
        inv.cargoCurrentConst = Label("CargoCurrent", menuConst);
        inv.cargoCurrentConst.fontSize = 24;
        shop.cagroMaxTextConst = Label("CargoMax", menuConst);
        // TextMatchSize on the maximum label points at the current-cargo label whose font size was
        // set to 24 just above.
        shop.cagroMaxTextConst.gameObject.AddComponent<TextMatchSize>().textToMatch = inv.cargoCurrentConst;
        save.creditText = Label("Credits", menuConst);
        save.scoreText = Label("Score", menuConst);
        shop.itemRepairText = Label("Text", Button("BtnItemRepair", menuConst, shop.UseRepair).transform);
        shop.itemRechargeText = Label("Text", Button("BtnItemRecharge", menuConst, shop.UseRecharge).transform);
        shop.itemTeleText = Label("Text", Button("BtnItemTele", menuConst, shop.UseTele).transform);
        Node("NoteHolder", hudMan.transform);
        Transform tabs = Node("Tabs", Node("MenuWindow", hudMan.transform).transform).transform;
        Label("Title", tabs);
        for (int i = 0; i < 4; i++)
        {
            // Copied per iteration so the buttons pass 0 to 3; the Image on BtnTab1 is what Q1
            // later looks up as a helper.
            int tab = i;
            Button("BtnTab" + i, tabs, () => hudMan.SwitchTab(tab)).AddComponent<Image>();
        }

        Transform settings = Node("TabSettings", tabs).transform;
        lv.controlSchemeText1 = Label("Text", Button("BtnControls", settings, lv.BtnSwitchControlScheme).transform);
        Button("BtnLoad", settings, save.BtnLoad);
        Button("BtnExit", settings, lv.ExitGame);
        lv.selfDestructImg = Button("BtnSelfDestruct", settings, lv.BtnSelfDestruct).AddComponent<Image>();
        Button("BtnEnd", settings, lv.TempEndButton).AddComponent<DisableOutsideEditor>().visableOutsideWebGL = true;

        Transform shopTab = Node("TabShop", tabs).transform;
        // Unavailable and Main are handed to every base in the core loop as its shop objects.
        GameObject unavailable = Node("Unavailable", shopTab);
        Transform main = Node("Main", shopTab).transform;
        // The Image added here is looked up by Q1 as its second helper.
        GameObject btnScreen = Button("BtnScreen", main, shop.SwitchScreen);
        btnScreen.AddComponent<Image>();
        shop.buttonText = Label("Text", btnScreen.transform);
        shop.top = Node("Upgrades", main).transform;
        // Each upgrade row gets the same four labels and a BtnBuy with a Cost label, differing
        // only in its name and the ShopMan method the button calls.
        var buys = new Dictionary<string, UnityAction>
        {
            { "Hull", shop.UpgradeHull }, { "Energy", shop.UpgradeEnergy }, { "Cargo", shop.UpgradeCargo }, { "Weapon", shop.UpgradeWep },
        };
        foreach (var buy in buys)
        {
            Transform t = Node(buy.Key, shop.top).transform;
            foreach (string text in new[] { "CurrentName", "CurrentValue", "NextName", "NextValue" }) Label(text, t);
            Label("Cost", Button("BtnBuy", t, buy.Value).transform);
        }
        // Each tuple is name, value, cost, and each line's first level costs 0; e.g. Reinforced
        // Hull has value 200 and cost 500.
        shop.hullUpgrades = Upgrades(("Basic Hull", 100, 0), ("Reinforced Hull", 200, 500), ("Armoured Hull", 400, 2500));
        shop.energyUpgrades = Upgrades(("Basic Cell", 1000, 0), ("Dense Cell", 2000, 500), ("Fusion Cell", 4000, 2500));
        shop.cargoUpgrades = Upgrades(("Small Hold", 5, 0), ("Medium Hold", 10, 400), ("Large Hold", 20, 2000));
        shop.wepUpgrades = Upgrades(("Photon Pulse", 20, 0), ("Photon Pulse II", 35, 600), ("Photon Pulse III", 60, 3000));
        shop.itemScreen = Node("Items", main);
        foreach (var item in new Dictionary<string, UnityAction> { { "Repair", shop.BuyRepair }, { "Recharge", shop.BuyRecharge }, { "Tele", shop.BuyTele } })
            Label("Cost", Button("BtnBuy", Node(item.Key, shop.itemScreen.transform).transform, item.Value).transform);
        shop.itemRepairCost = 50;
        shop.itemRechargeCost = 40;
        shop.itemTeleCost = 150;
        GameObject services = Node("Services", main);
        // These service buttons call HudMan methods, while their Images go to LvMan.
        lv.hullBtnImage = Button("BtnRepair", services.transform, hudMan.btnRepair).AddComponent<Image>();
        lv.energyBtnImage = Button("BtnRecharge", services.transform, hudMan.btnRecharge).AddComponent<Image>();
        // The shop's screens with their titles: the upgrade rows, the item rows and the service
        // buttons.
        shop.screenList = new List<ShopMan.Screen>
        {
            new ShopMan.Screen { screenTitle = "Upgrades", screenObject = shop.top.gameObject },
            new ShopMan.Screen { screenTitle = "Items", screenObject = shop.itemScreen },
            new ShopMan.Screen { screenTitle = "Services", screenObject = services },
        };

        Transform inventory = Node("TabInventory", tabs).transform;
        Label("Text", Node("Information", inventory).transform);
        var slots = new List<GameObject>();
        // Twelve slots, matching the twelve loot rows and Loot prefabs: Loots gives row i the
        // display slots[i], and slot copies i so each button passes its own index.
        for (int i = 0; i < 12; i++)
        {
            int slot = i;
            GameObject s = Button("Slot" + i, inventory, () => inv.ChangeInfo(slot));
            Node("Image", s.transform, typeof(Image));
            Label("Text", s.transform);
            slots.Add(s);
        }
        // Eject and sell are handed to every base in the core loop.
        GameObject eject = Button("BtnEject", inventory, inv.DropLoot);
        GameObject sell = Button("BtnSell", inventory, inv.SellLoot);
        inv.cargoCurrent = Label("CargoCurrent", inventory);
        shop.cagroMaxText = Label("CargoMax", inventory);

        Transform logTab = Node("TabLog", tabs).transform;
        hudMan.tabs = new List<HudMan.Tab>
        {
            new HudMan.Tab { title = "Settings", tab = settings.gameObject }, new HudMan.Tab { title = "Shop", tab = shopTab.gameObject },
            new HudMan.Tab { title = "Inventory", tab = inventory.gameObject }, new HudMan.Tab { title = "Log", tab = logTab.gameObject },
        };

        // Quests and the log.
        Transform quests = Node("Quests", r).transform;
        var questMan = quests.gameObject.AddComponent<QuestMan>();
        var log = quests.gameObject.AddComponent<LogMan>();
        log.hudMan = hudMan;
        log.textBox = Label("Text", logTab);
        GameObject btnLog = Button("BtnLog", logTab, log.LogBtn);
        log.icnPlay = Node("Play", btnLog.transform);
        log.icnStop = Node("Stop", btnLog.transform);
        questMan.gps = lv.gpsT;
        // Every quest object starts inactive; Quest0 sits at local 0, 300 with a trigger of radius
        // 5 and targets core 0.
        var first = Inactive(Node("Quest0", quests, 0, 300).AddComponent<firstQuest>());
        first.targetCorNum = 0;
        Circle(first.gameObject, 5, true);
        var q1 = Inactive(Node("Quest1", quests).AddComponent<Q1>());
        // These lookups rely on the Images added to BtnTab1 and BtnScreen earlier in Build.
        q1.helpers.Add(tabs.Find("BtnTab1").GetComponent<Image>());
        q1.helpers.Add(btnScreen.GetComponent<Image>());
        var q2 = Inactive(Node("Quest2", quests).AddComponent<Q2>());
        q2.creditGoal = 500;
        Vector2 core1 = CorePositions[1];
        // Placed 25 above core 1, i.e. at 400, 325, with a trigger of radius 10.
        var q0 = Inactive(Node("Quest3", quests, core1.x, core1.y + 25).AddComponent<Q0>());
        Circle(q0.gameObject, 10, true);
        q0.targetCorNum = 1;
        q0.achiCode = "ACHIEVEMENT_ID_SECOND_CORE";
        q0.hitSound = Clip("questHit", 1);
        var q3 = Inactive(Node("Quest4", quests).AddComponent<Q3>());
        var final = Inactive(Node("Quest5", quests).AddComponent<finalQuest>());
        // The order follows the object names Quest0 to Quest5, not the class names: Quest3 holds
        // Q0 and Quest4 holds Q3.
        questMan.mainQuests = new List<GameObject> { first.gameObject, q1.gameObject, q2.gameObject, q0.gameObject, q3.gameObject, final.gameObject };
        string[] logs =
        {
            "Log 1: Hull critical. Follow the marker above the station.",
            "Log 2: Repair the hull at the station's services.",
            "Log 3: Mine asteroids and sell the ore for 500 credits.",
            "Log 4: Fly to the second core.",
            "Log 5: Find antimatter in the deep field.",
            "Log 6: The antimatter has altered. Sell it at the first core.",
        };
        // Message i and a 4 second clip go to mainQuests[i], so the six log texts must stay in the
        // list's order, and each quest component must be found as a QuestParent.
        for (int i = 0; i < 6; i++)
        {
            var quest = questMan.mainQuests[i].GetComponent<QuestParent>();
            quest.mes = logs[i];
            quest.aud = Clip("log" + i, 4);
        }

        // Cores, each with its base (shop) and shield.
        Transform coreList = Node("CoreList", r).transform;
        for (int i = 0; i < CorePositions.Length; i++)
        {
            // Core i is placed at CorePositions[i], e.g. Core2 at -500, 200, with shine, boundary
            // colour, station and shield children.
            Transform core = Node("Core" + i, coreList, CorePositions[i].x, CorePositions[i].y, typeof(Animator)).transform;
            Node("Core", Node("Main", Node("Shine", core).transform).transform, typeof(SpriteRenderer));
            Node("BoundaryColour", core, typeof(SpriteRenderer));
            GameObject station = Node("Base", Node("Station", core).transform);
            var bm = station.AddComponent<baseMan>();
            // Each base gets its core number and colour; all bases share the one shop and loot
            // objects from the menu.
            bm.coreNum = i;
            bm.coreColour = CoreColours[i];
            bm.shopUnavailable = unavailable;
            bm.shopMain = main.gameObject;
            bm.lootEject = eject;
            bm.lootSell = sell;
            bm.soundEnterExit = Clip("dock", 1);
            // Kinematic, so that the Boundary moving with the view never meets (and removes) a base.
            station.AddComponent<Rigidbody2D>().isKinematic = true;
            Circle(station, 8, true);
            // The shield trigger, radius 12, is wider than the station's trigger of 8.
            Circle(Node("Shield", core, typeof(BoundaryBase)), 12, true);
        }

        // Built before the spawner and Loots, since both look up prefab children by name.
        var prefabs = Prefabs(lv, wep, factory);
        var spawner = Node("AstSpawn", r).AddComponent<AstSpawn>();
        spawner.asteroidModels = new List<GameObject> { prefabs.Find("Asteroid").gameObject };
        spawner.active = false;

        Transform camera = Node("Camera", r).transform;
        // The camera sits at z -10, behind the scene on the z axis.
        camera.localPosition = new Vector3(0, 0, -10);
        camera.gameObject.AddComponent<CamMan>().speed = 3;
        Node("Background", camera, typeof(MeshRenderer), typeof(BgMan)).GetComponent<BgMan>().speed = 5;
        // Moves with the view: what leaves it, a little beyond where asteroids spawn, is removed.
        Circle(Node("Boundary", camera, typeof(Boundary)), 75, true);
        GameObject credits = Node("Credits", r, typeof(Animator));
        lv.CreditsHolder = credits.GetComponent<Animator>();
        Button("BtnContinue", credits.transform, lv.ContinueCredits);

        // Done last, once slots and prefabs exist, just before the root is activated.
        inv.loots = Loots(prefabs, slots);
        root.SetActive(true);
        return root;
    }

    static List<ShopMan.Upgrade> Upgrades(params (string name, float value, int cost)[] levels)
    {
        // Turns each (name, value, cost) tuple into one Upgrade, keeping the order, so level order
        // is the argument order.
        return levels.Select(l => new ShopMan.Upgrade { name = l.name, value = l.value, cost = l.cost }).ToList();
    }

    /// <summary>Spawn ranges are in the halved distance unit InvMan uses: five times the world distance.</summary>
    static List<InvMan.Loot> Loots(Transform prefabs, List<GameObject> slots)
    {
        (string name, int value, float min, float max)[] table =
        {
            ("Iron Ore", 10, -50, 2000), ("Copper Ore", 15, 500, 3000), ("Silver Ore", 25, 1500, 4000),
            ("Gold Ore", 40, 2500, 5000), ("Titanium", 60, 3500, 6000), ("Platinum", 80, 4500, 7000),
            ("Cobalt Crystal", 100, 5500, 8000), ("Ice Crystal", 120, 6000, 9000), ("Plasma Shard", 150, 7000, 10000),
            ("Dark Matter", 200, 8000, 11000), ("Quantum Dust", 250, 9000, 11000), ("Antimatter", 500, 9500, 11000),
        };
        // The Select index links row i to prefab Loot i and slot i, so the table, prefabs and
        // slots must keep the same order and count; e.g. Gold Ore is index 3, spawning from 2500
        // to 5000, world distance 500 to 1000, with the description "A gold ore sample."
        return table.Select((l, i) => new InvMan.Loot
        {
            name = l.name, value = l.value, minSpawnDist = l.min, maxSpawnDist = l.max,
            description = "A " + l.name.ToLower() + " sample.", item = prefabs.Find("Loot" + i).gameObject, display = slots[i],
        }).ToList();
    }

    /// <summary>A second root, inactive, so that nothing in it runs; Instantiate copies.</summary>
    static Transform Prefabs(LvMan lv, WeaponMan wep, ObjectFactory factory)
    {
        // Kept inactive, as in Build, so its objects serve only as templates.
        var root = new GameObject("Prefabs");
        root.SetActive(false);
        Transform p = root.transform;
        // The two explosions differ only in name and clip.
        GameObject explosion = Explosion("Explosion", p), hitExplosion = Explosion("HitExplosion", p);
        var spark = Node("Spark", p).AddComponent<RandomExplosionMan>();
        spark.clips = new List<AudioClip> { Clip("spark1", 0.3f), Clip("spark2", 0.3f) };

        GameObject bullet = Node("Bullet", p, typeof(BulletPhotonPulse), typeof(Rigidbody2D));
        Circle(bullet, 0.5f, true);
        Node("Bolt", bullet.transform, typeof(SpriteRenderer));
        // The single weapon fires every 0.2 s with damage 20 and speed 80, using the spark as its
        // hit effect.
        wep.weapons = new List<WeaponMan.Weapon>
        {
            new WeaponMan.Weapon
            {
                name = "PhotonPulse", fireRate = 0.2f, bullet = bullet,
                bulletVars = new BulletMan.BulletVars { damage = 20, speed = 80, explosion = spark.gameObject },
            },
        };

        GameObject asteroid = Node("Asteroid", p);
        // Asteroids are tagged enemy, and each carries a reference to the shared explosion prefab.
        asteroid.tag = "enemy";
        asteroid.AddComponent<AstMan>().explosion = explosion;
        // Auto mass makes the body's mass come from the collider, whose density is set to 2 below.
        asteroid.AddComponent<Rigidbody2D>().useAutoMass = true;
        Circle(asteroid, 0.5f, false).density = 2;
        asteroid.AddComponent<SpriteRenderer>().sprite = new Sprite();

        for (int i = 0; i < 12; i++)
        {
            GameObject loot = Node("Loot" + i, p, typeof(LootMan), typeof(Rigidbody2D));
            // Loot i gets index i, the same index as its row in Loots.
            loot.GetComponent<LootMan>().index = i;
            Circle(loot, 1, true);
            loot.AddComponent<SpriteRenderer>().sprite = new Sprite();
        }

        factory.noteObject = Node("Note", p, typeof(Text), typeof(NoteMan));
        GameObject teleEffect = Node("TeleEffect", p, typeof(ParticleSystem), typeof(Destroy));

        GameObject ship = Node("Ship", p);
        // The ship is tagged Player and handed to LvMan as shipModel.
        ship.tag = "Player";
        var pl = ship.AddComponent<PlMan>();
        ship.AddComponent<Rigidbody2D>();
        Circle(ship, 1.5f, false);
        ship.AddComponent<SpriteRenderer>().sprite = new Sprite();
        var thrusterAudio = ship.AddComponent<AudioSource>();
        thrusterAudio.clip = Clip("thruster", 10);
        thrusterAudio.loop = true;
        ship.AddComponent<Animator>();
        pl.accelSpeed = 50;
        pl.turnSpeed = 5;
        pl.accelDrag = 0.05f;
        pl.sounds = new List<AudioClip> { Clip("pickup", 0.3f) };
        pl.hitExplosionPrefab = hitExplosion;
        pl.teleEffect = teleEffect;
        pl.teleSound = Clip("teleport", 3);
        pl.regenSFXStart = Clip("regenStart", 0.5f);
        pl.regenSFXEnd = Clip("regenEnd", 0.5f);
        pl.lowHullSound = Clip("lowHull", 1);
        pl.lowEnergySound = Clip("lowEnergy", 1);
        // Guns sit either side of the nose at plus and minus 0.6, 1.5, the thruster behind at 0,
        // -1.5.
        pl.gunPoints = new List<Transform> { Node("GunLeft", ship.transform, -0.6f, 1.5f).transform, Node("GunRight", ship.transform, 0.6f, 1.5f).transform };
        Transform thruster = Node("Thruster", ship.transform, 0, -1.5f, typeof(Thruster)).transform;
        foreach (string effect in new[] { "Glow", "Shower" })
            Node(effect, thruster, typeof(ParticleSystem), typeof(ParticleSystemRenderer), typeof(DisableInactiveParticles));
        lv.shipModel = ship;
        return p;
    }

    static GameObject Explosion(string name, Transform parent)
    {
        GameObject g = Node(name, parent);
        // The explosion's lifetime is 2 s, longer than its 1.5 s clip.
        g.AddComponent<ExplosionMan>().lifeTime = 2;
        g.AddComponent<AudioSource>().clip = Clip(name, 1.5f);
        Node("Effect", g.transform, typeof(ParticleSystem), typeof(ParticleMan));
        return g;
    }
}
