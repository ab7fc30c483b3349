/*
 * Runs short flights on a started game to check mining, asteroid spawning, collisions, loot pickup
 * and ejection. Tests clear or add asteroids through Spawner and move the ship with Place, so the
 * camera follows. Time then runs through Wait, and results are read from Save.current, Inv and HUD
 * texts. Mined credits are expected as (int)(mass * sqrt(400) / 80), where 400 matches the last
 * argument Asteroid passes to Spawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipTests : GameTest
{
    [Fact]
    public void BulletsMineAnAsteroidIntoTwo()
    {
        StartGame();
        Wait(3);
        // After three seconds, at least one asteroid sits about 60 units from the ship, give or
        // take 15.
        Assert.Contains(Spawner.GetComponentsInChildren<AstMan>(), a => Mathf.Abs((a.transform.position - Ship.transform.position).magnitude - 60) < 15);
        // With every spawned asteroid cleared, the new target is the only thing the bullets can
        // hit.
        foreach (AstMan other in Spawner.GetComponentsInChildren<AstMan>()) Object.Destroy(other.gameObject);
        Place(new Vector2(0, 25));
        AstMan target = Asteroid(new Vector2(0, 45), 40, Vector2.zero);
        float mass = target.GetComponent<Rigidbody2D>().mass;
        int credits = Save.current.credits, score = Save.current.score;
        Input.SetButton("Fire1", true);
        Wait(0.2f);
        Assert.True(target.Health < target.startHealth);
        while (target) Wait(0.1f);
        Input.SetButton("Fire1", false);
        // For a mass of 80, pay is (int)(80 * 20 / 80) = 20, added to both credits and score.
        int pay = (int)(mass * Mathf.Sqrt(400) / 80);
        Assert.Equal(credits + pay, Save.current.credits);
        Assert.Equal(score + pay, Save.current.score);
        Assert.True(Spawner.GetComponentsInChildren<AstMan>().Length >= 2);
    }

    [Fact]
    public void AsteroidsLeftBehindGoAndNewOnesSpawnAroundTheShip()
    {
        StartGame();
        Wait(3);
        Assert.NotEmpty(Spawner.GetComponentsInChildren<AstMan>());
        // At 600 units away, the first asteroids are far behind. After five seconds, every
        // asteroid must lie within 80 of the ship.
        Place(new Vector2(0, 600));
        Wait(5);
        AstMan[] around = Spawner.GetComponentsInChildren<AstMan>();
        Assert.NotEmpty(around);
        Assert.All(around, a => Assert.InRange((a.transform.position - Ship.transform.position).magnitude, 0, 80));
    }

    [Fact]
    public void SmallAsteroidsExplode()
    {
        StartGame();
        AstMan small = Asteroid(new Vector2(0, 35), 4, Vector2.zero);
        float mass = small.GetComponent<Rigidbody2D>().mass;
        // An area of 4 gives a mass under 30. Here that asteroid explodes with one ExplosionMan,
        // and no split pieces are checked.
        Assert.True(mass < 30);
        int credits = Save.current.credits;
        small.Health = 0;
        small.Health = 0; // a second hit in the same frame breaks nothing more
        Wait(Time.deltaTime);
        Assert.False(small);
        Assert.Single(Object.FindObjectsOfType<ExplosionMan>());
        Assert.Equal(credits + (int)(mass * Mathf.Sqrt(400) / 80), Save.current.credits);
    }

    [Fact]
    public void FastAsteroidsDamageBothAndWarn()
    {
        StartGame();
        Wait(3);
        // Three seconds into a game, the hull is low enough for a red holder and the low-hull
        // sound.
        Assert.Equal(new Color(1, 0, 0), Find<UnityEngine.UI.Image>("Hull/Holder").color);
        Assert.Contains(Ship.GetComponents<AudioSource>(), a => a.clip == Ship.lowHullSound);
        AstMan rock = Asteroid(new Vector2(0, 35), 4, new Vector2(0, -20));
        // A hit at speed 20 costs each side 20% of the rock's startHealth, so startHealth 50 costs
        // 10.
        float hull = Ship.Hull, health = rock.Health, damage = 20 * rock.startHealth / 100;
        Wait(0.5f);
        Assert.Equal(hull - damage, Ship.Hull, 2);
        Assert.Equal(health - damage, rock.Health, 2);
        // The fill's top offset runs from 0 at full hull to -200 at empty. At hull 10 it is -200 *
        // 0.9 = -180.
        Assert.Equal(-200 * (1 - Ship.Hull / 100), Find<RectTransform>("Hull/Mask/Fill").offsetMax.y, 2);
        hull = Ship.Hull;
        // A rock moving at speed 5 must leave the hull untouched.
        Asteroid(new Vector2(5, 35), 4, new Vector2(0, -5));
        Wait(2);
        Assert.Equal(hull, Ship.Hull);
        // Hull 40 and energy 400 both turn their holders orange.
        Ship.Hull = 40;
        Ship.Energy = 400;
        Wait(3);
        Assert.Equal(new Color(1, 0.5f, 0), Find<UnityEngine.UI.Image>("Hull/Holder").color);
        Assert.Equal(new Color(1, 0.5f, 0), Find<UnityEngine.UI.Image>("Energy/Holder").color);
    }

    /// <summary>
    /// Spawns the item prefab of the given loot slot at the ship and parents it under Spawner.
    /// </summary>
    GameObject Loot(int index)
    {
        var loot = (GameObject)Object.Instantiate(Inv.loots[index].item, Ship.transform.position, Quaternion.identity);
        loot.transform.parent = Spawner.transform;
        return loot;
    }

    [Fact]
    public void FlyingOverLootPutsItInCargoUntilFull()
    {
        StartGame();
        // At 24 collected, one pickup reaches 25 and reports the minerals achievement at 100.
        Save.current.mineralsCollected = 24;
        GameObject ore = Loot(0);
        Wait(0.1f);
        Assert.False(ore);
        Assert.Equal(1, Inv.loots[0].held);
        Assert.Equal("1", Text("MenuConst/CargoCurrent"));
        Assert.Equal("x1", Text("Slot0/Text"));
        Assert.Contains("Social.ReportProgress ACHIEVEMENT_ID_MINERALS_25 100", StandIn.Records);
        // One ore plus 4 of slot 1 fills the cargo at 5. The next ore stays in space and a full
        // note appears.
        Inv.loots[1].held = 4;
        ore = Loot(0);
        Wait(0.1f);
        Assert.True(ore);
        Assert.Equal("[INVENTORY FULL]", Notes()[^1]);
        Assert.Equal(5, Inv.totalLoot);
    }

    [Fact]
    public void InventoryShowsTheSelectedSlotAndEjectsIt()
    {
        StartGame();
        Inv.loots[2].held = 2;
        Click("Tabs/BtnTab2");
        Click("TabInventory/Slot2");
        Assert.Equal("Silver Ore\nValue:\n25 credits\nLocated:\n750 - 2000\nDescription:\nA silver ore sample.", Text("Information/Text"));
        Click("TabInventory/BtnEject");
        Assert.Equal(1, Inv.loots[2].held);
        LootMan dropped = Object.FindObjectsOfType<LootMan>().Single();
        Assert.True(dropped.droppedByPlayer);
        // The dropped loot appears at (0, 18), below the ship's start at (0, 25).
        Assert.Equal(new Vector2(0, 18), (Vector2)dropped.transform.position);
        // Slot5 holds nothing, so the panel shows its default text and Eject drops nothing more.
        Click("TabInventory/Slot5");
        Assert.Equal("ITEM INFORMATION", Text("Information/Text"));
        Click("TabInventory/BtnEject");
        Assert.Single(Object.FindObjectsOfType<LootMan>());
    }

    [Fact]
    public void QuickEjectedLootFadesAndGoes()
    {
        StartGame();
        Inv.loots[3].held = 1;
        Inv.loots[11].held = 1;
        // Closing the menu makes quick eject clickable. Two clicks empty the cargo, dropping slot
        // 3 and slot 11 in that order.
        Click("MenuConst/BtnMenu");
        Click("MenuConst/BtnQuickEject");
        Click("MenuConst/BtnQuickEject");
        Assert.Equal(0, Inv.totalLoot);
        LootMan[] dropped = Object.FindObjectsOfType<LootMan>();
        Assert.Equal(new[] { 3, 11 }, dropped.Select(l => l.index));
        Place(new Vector2(0, 50));
        // At 8.5 s the slot 3 loot is mid-fade while the slot 11 loot is already gone. A second
        // later both are gone.
        Wait(8.5f);
        Assert.InRange(dropped[0].GetComponent<SpriteRenderer>().color.a, 0.1f, 0.9f);
        Assert.False(dropped[1]);
        Wait(1);
        Assert.False(dropped[0]);
    }
}
