/*
 * Drives the base through the GameTest helpers. Each test starts a game, docks by placing the ship
 * just above a core, clicks shop buttons by path, and after set waits checks credits, save fields
 * and labels. Credits and loot counts are set directly first, so each expected sum can be worked
 * out exactly.
 */
using UnityEngine;
using Xunit;

public class BaseTests : GameTest
{
    /// <summary>Closes the log's menu, as a player does before flying into the base.</summary>
    void Dock(int core)
    {
        if (Text("BtnMenu/Text") == "CLOSE") Click("MenuConst/BtnMenu");
        Place(Scene.CorePositions[core] + new Vector2(0, 5));
        Wait(0.1f);
    }

    [Fact]
    public void DockingOpensTheShopAndLeavingSaves()
    {
        StartGame();
        // Starting 30 units above core 1 makes the later Dock an arrival from outside. Returning
        // to that height is what this test treats as leaving.
        Place(Scene.CorePositions[1] + new Vector2(0, 30));
        Wait(0.1f);
        Dock(1);
        Assert.Equal("Shop", Text("Tabs/Title"));
        Assert.Equal("CLOSE", Text("BtnMenu/Text"));
        Assert.True(Part("TabShop/Main").gameObject.activeSelf);
        Assert.True(Part("TabInventory/BtnSell").gameObject.activeSelf);
        Assert.False(Part("TabInventory/BtnEject").gameObject.activeSelf);
        Assert.False(Root.GetComponentInChildren<AstSpawn>().active);
        Assert.False(Ship.canTele);
        Assert.Equal(1, Save.current.lastCore);
        // Half a second after docking, the ship's vertical velocity is negative, so it is pulled
        // down toward the core below it.
        Wait(0.5f);
        Assert.True(Ship.GetComponent<Rigidbody2D>().velocity.y < 0);
        Place(Scene.CorePositions[1] + new Vector2(0, 30));
        Wait(0.1f);
        Assert.False(Part("TabShop/Main").gameObject.activeSelf);
        Assert.True(Part("TabInventory/BtnEject").gameObject.activeSelf);
        Assert.True(Root.GetComponentInChildren<AstSpawn>().active);
        Assert.True(Ship.canTele);
        // Reads Saved() as well as Save.current, so lastCore has to reach the stored save when the
        // ship leaves.
        Assert.Equal(1, Saved().lastCore);
    }

    [Fact]
    public void ShieldsRemoveAsteroidsWithoutLoot()
    {
        StartGame();
        // The rock starts 20 units above core 2 and moves down at 20 units a second, so it reaches
        // the base within the one-second wait. Assert.False passes only once Unity's object test
        // sees the rock as destroyed.
        AstMan rock = Asteroid(Scene.CorePositions[2] + new Vector2(0, 20), 4, new Vector2(0, -20));
        Wait(1);
        Assert.False(rock);
        Assert.Empty(Object.FindObjectsOfType<LootMan>());
    }

    [Fact]
    public void SellingPaysOneItemAtATime()
    {
        StartGame();
        Inv.loots[0].held = 2;
        Inv.loots[1].held = 1;
        Dock(0);
        Click("Tabs/BtnTab2");
        Click("TabInventory/BtnSell");
        Click("TabInventory/BtnSell");
        // Two of the first loot and one of the second are paid out over time. Credits read 110
        // right after the clicks, 120 by 0.3 seconds and 135 by 0.8 seconds, and nothing is left
        // held.
        Assert.Equal(110, Save.current.credits);
        Wait(0.3f);
        Assert.Equal(120, Save.current.credits);
        Wait(0.5f);
        Assert.Equal(135, Save.current.credits);
        Assert.Equal(0, Inv.totalLoot);
        // An item ejected during the sale is not paid.
        Inv.loots[0].held = 2;
        Click("TabInventory/BtnSell");
        Click("MenuConst/BtnMenu");
        Click("MenuConst/BtnQuickEject");
        Wait(0.5f);
        // Two items were put up for sale, but only 10 credits arrive (135 to 145), and the held
        // count still ends at zero.
        Assert.Equal(145, Save.current.credits);
        Assert.Equal(0, Inv.loots[0].held);
    }

    [Fact]
    public void UpgradesRaiseTheLevelWhenPaid()
    {
        StartGame();
        Dock(0);
        Save.Credits = 1600;
        Click("Upgrades/Hull/BtnBuy");
        Click("Upgrades/Cargo/BtnBuy");
        Click("Upgrades/Weapon/BtnBuy");
        // 1600 less 100 left means the three upgrades cost 1500 together. The labels then show the
        // next hull tier priced at 2500.
        Assert.Equal(100, Save.current.credits);
        Assert.Equal("Reinforced Hull", Text("Hull/CurrentName"));
        Assert.Equal("Armoured Hull", Text("Hull/NextName"));
        Assert.Equal("2500", Text("Hull/BtnBuy/Cost"));
        Assert.Equal("/ 10", Text("MenuConst/CargoMax"));
        Assert.Equal(10, Ship.maxCargo);
        Assert.Equal(35, Root.GetComponent<WeaponMan>().weapons[0].bulletVars.damage);
        Wait(4);
        Assert.Equal(200, Ship.Hull);
        Click("Upgrades/Energy/BtnBuy");
        // With only 100 credits left, the energy upgrade fails with a note, and neither its level
        // nor the credits change.
        Assert.Equal("[INSUFFICIENT CREDITS]", Notes()[^1]);
        Assert.Equal(0, Save.current.energyLv);
        Assert.Equal(100, Save.current.credits);
    }

    [Fact]
    public void TopLevelsShowMax()
    {
        // The testing start is expected to put energy at its top level. So its row shows MAX and
        // N/A, and a buy leaves credits as they were.
        Click("Play/BtnTesting");
        Click("Play/BtnStart");
        Wait(0.1f);
        Assert.Equal("MAX", Text("Energy/NextValue"));
        Assert.Equal("N/A", Text("Energy/BtnBuy/Cost"));
        int credits = Save.current.credits;
        Dock(0);
        Click("Upgrades/Energy/BtnBuy");
        Assert.Equal(credits, Save.current.credits);
    }

    [Fact]
    public void ItemsAreBoughtAndUsed()
    {
        StartGame();
        Dock(0);
        Save.Credits = 500;
        Assert.Equal("50 C", Text("Repair/BtnBuy/Cost"));
        Assert.False(Part("BtnItemRepair").gameObject.activeSelf);
        Click("Main/BtnScreen");
        Click("Items/Repair/BtnBuy");
        Click("Items/Recharge/BtnBuy");
        Click("Items/Tele/BtnBuy");
        // 500 less 260 is 240 for the three items, of which 50 is the repair item's labelled
        // price.
        Assert.Equal(260, Save.current.credits);
        Assert.Equal("x1", Text("BtnItemRepair/Text"));
        Click("MenuConst/BtnItemRecharge");
        // The recharge count stays at 1 after this click, whereas the repair item used next has
        // its button hidden.
        Assert.Equal(1, Save.current.itemRecharge);
        Click("MenuConst/BtnItemRepair");
        Assert.False(Part("BtnItemRepair").gameObject.activeSelf);
        Wait(4);
        Assert.Equal(100, Ship.Hull);
        Click("MenuConst/BtnItemTele");
        Assert.Equal(1, Save.current.itemTele);
        Place(new Vector2(300, 300));
        Wait(0.1f);
        // The first teleport click, near the base, left the count at 1, and only this one at (300,
        // 300) uses the item. Partway through the 4.1 seconds that follow the ship is still
        // fading, and by the end it is within 2 units of (0, 25), opaque, with its collider on.
        Click("MenuConst/BtnItemTele");
        Assert.Equal(0, Save.current.itemTele);
        Wait(3.6f);
        Assert.True(Ship.GetComponent<SpriteRenderer>().color.a < 1);
        Wait(0.5f);
        Assert.InRange((Ship.transform.position - new Vector3(0, 25)).magnitude, 0, 2);
        Assert.Equal(1, Ship.GetComponent<SpriteRenderer>().color.a, 3);
        Assert.True(Ship.GetComponent<Collider2D>().enabled);
        Ship.Energy = 500;
        Click("MenuConst/BtnItemRecharge");
        Wait(5);
        Assert.InRange(Ship.Energy, 999, 1000);
    }

    [Fact]
    public void PaidServicesChargeByThePoint()
    {
        StartGame();
        Dock(0);
        Click("Main/BtnScreen");
        Click("Main/BtnScreen");
        Assert.Equal("UPGRADES", Text("BtnScreen/Text"));
        Click("Services/BtnRepair");
        Click("Services/BtnRepair");
        // Two repair clicks leave 94 credits. Recharging from 500 energy then costs 50 more (94 to
        // 44).
        Assert.Equal(94, Save.current.credits);
        Wait(4);
        Assert.Equal(100, Ship.Hull);
        Ship.Energy = 500;
        Click("Services/BtnRecharge");
        Assert.Equal(44, Save.current.credits);
    }
}
