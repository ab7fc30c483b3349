/*
 * Checks the intro menu and the in-game settings tab by clicking buttons, then reading texts,
 * active flags, save files and notes. Several tests write slot 1's save file before Start, so
 * Start and Load read those values instead of making a new game. Notes() returns every note still
 * on screen, so a test can assert the whole sequence of messages a click chain produced.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void NewGameStartsOnAnEmptySlot()
    {
        // Slot 2 has no file in the fresh save folder, so Start begins a new game and writes the
        // file. The save note comes before the new-game note.
        Click("Play/BtnFile2");
        Click("Play/BtnStart");
        Assert.Equal(new[] { "[NOW USING FILE 2]", "[GAME SAVED]", "[NEW GAME STARTED ON FILE 2]" }, Notes());
        Assert.Equal("100", Text("MenuConst/Credits"));
        Assert.Equal(0, Save.current.score);
        Assert.Equal(0, Save.current.hullLv + Save.current.energyLv + Save.current.cargoLv + Save.current.wepLv);
        Assert.False(Part("IntroMenu").gameObject.activeSelf);
        Assert.True(Part("HUD").gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 25, 0), Ship.transform.position);
        Assert.True(File.Exists(SaveFile(2)));
    }

    [Fact]
    public void ContinueLoadsTheSave()
    {
        // hullLv 1 reads as Reinforced Hull and gives MaxHull 200. cargoLv 2 leaves no next cargo
        // upgrade, so NextName reads MAX with room for 20. currentQuestNum 2 activates Quest2.
        var saved = new SaveMan.GameVars { credits = 321, hullLv = 1, cargoLv = 2, itemRepair = 2, currentQuestNum = 2, controlScheme = 1 };
        File.WriteAllText(SaveFile(1), JsonUtility.ToJson(saved));
        Click("Play/BtnStart");
        Wait(0.1f);
        Assert.Equal("321", Text("MenuConst/Credits"));
        Assert.Equal("x2", Text("BtnItemRepair/Text"));
        Assert.Equal("Reinforced Hull", Text("Upgrades/Hull/CurrentName"));
        Assert.Equal("MAX", Text("Upgrades/Cargo/NextName"));
        Assert.Equal("/ 20", Text("MenuConst/CargoMax"));
        Assert.True(Part("Quest2").gameObject.activeSelf);
        Assert.Equal(200, Ship.MaxHull);
    }

    [Fact]
    public void TestingModeStartsAtTheTop()
    {
        Click("Play/BtnTesting");
        Assert.Equal("Testing: True", Text("BtnTesting/Text"));
        Click("Play/BtnStart");
        // Only sums are checked, so the split among upgrades or items can change without breaking
        // the test.
        Assert.Equal(8, Save.current.hullLv + Save.current.energyLv + Save.current.cargoLv + Save.current.wepLv);
        Assert.Equal(9, Save.current.itemRepair + Save.current.itemRecharge + Save.current.itemTele);
        Assert.Equal(1000000, Save.current.credits);
        Assert.Equal(0, Save.current.score);
    }

    [Fact]
    public void ClearingASlotNeedsTwoClicks()
    {
        // Reselecting the slot resets the pending confirmation, so the file survives until two
        // clears come in a row. A further clear finds no file and says it is empty.
        File.WriteAllText(SaveFile(3), "{}");
        Click("Play/BtnFile3");
        Click("Play/BtnClear");
        Click("Play/BtnFile3");
        Click("Play/BtnClear");
        Assert.True(File.Exists(SaveFile(3)));
        Click("Play/BtnClear");
        Assert.False(File.Exists(SaveFile(3)));
        Click("Play/BtnClear");
        Assert.Equal(new[] { "[NOW USING FILE 3]", "[CLICK AGAIN TO CONFIRM CLEAR OF FILE 3]", "[NOW USING FILE 3]",
            "[CLICK AGAIN TO CONFIRM CLEAR OF FILE 3]", "[FILE 3 CLEARED]", "[FILE 3 ALREADY EMPTY]" }, Notes());
    }

    [Fact]
    public void LoadInGameReloadsTheSlotIntoARespawn()
    {
        StartGame();
        // The file holds 400 credits, yet right after Load it holds 200, half of that. The ship
        // that later respawns has hull 200 from hullLv 1.
        File.WriteAllText(SaveFile(1), JsonUtility.ToJson(new SaveMan.GameVars { credits = 400, hullLv = 1, controlScheme = 1 }));
        PlMan before = Ship;
        Click("Tabs/BtnTab0");
        Click("TabSettings/BtnLoad");
        Assert.Equal(200, Saved().credits);
        Assert.False(Part("HUD").gameObject.activeSelf);
        // The respawn lands a little before 7.1 s. Only then does Ship find a new player object.
        Wait(7.1f);
        Assert.NotEqual(before, Ship);
        Assert.Equal(200, Ship.Hull);
    }

    [Fact]
    public void LoadInGameWithoutASaveSaysSo()
    {
        StartGame();
        File.Delete(SaveFile(1));
        Click("Tabs/BtnTab0");
        Click("TabSettings/BtnLoad");
        Assert.Equal("[NO SAVE FOUND ON FILE 1]", Notes()[^1]);
        Assert.True(Part("HUD").gameObject.activeSelf);
    }

    [Fact]
    public void ExitEndsTheSession()
    {
        StartGame();
        Click("Tabs/BtnTab0");
        Click("TabSettings/BtnExit");
        Wait(0.1f);
        // Exit writes the save: 50 credits, the amount a game has after StartGame. It also removes
        // the player object.
        Assert.Equal(50, Saved().credits);
        Assert.True(Part("IntroMenu/ScreenHolder/Play").gameObject.activeInHierarchy);
        Assert.Null(GameObject.Find("LvMan/player"));
    }

    [Fact]
    public void ControlButtonCyclesTheSchemes()
    {
        StartGame();
        Click("Tabs/BtnTab0");
        // Each click shows the next name in this order, and only the HUD control of that name is
        // active.
        string[] expected = { "Joystick", "Keyboard", "Touchstick" };
        foreach (string scheme in expected)
        {
            Click("TabSettings/BtnControls");
            Assert.Equal(scheme, Text("BtnControls/Text"));
            foreach (string control in expected) Assert.Equal(control == scheme, Part("HUD/" + control).gameObject.activeSelf);
        }
    }

    [Fact]
    public void MenuButtonOpensAndClosesAndTabsSwitch()
    {
        StartGame();
        // A started game shows CLOSE. Pressing it shows EnergyLevel, and pressing again hides it
        // and makes quick eject non-interactable.
        Assert.Equal("CLOSE", Text("BtnMenu/Text"));
        Click("MenuConst/BtnMenu");
        Assert.Equal("OPEN", Text("BtnMenu/Text"));
        Assert.Equal(1, Find<CanvasGroup>("EnergyLevel").alpha);
        Click("MenuConst/BtnMenu");
        Assert.Equal("CLOSE", Text("BtnMenu/Text"));
        Assert.Equal(0, Find<CanvasGroup>("EnergyLevel").alpha);
        Assert.False(Find<CanvasGroup>("BtnQuickEject").interactable);
        Click("Tabs/BtnTab2");
        Assert.Equal("Inventory", Text("Tabs/Title"));
        Assert.True(Part("TabInventory").gameObject.activeSelf);
        Assert.False(Part("TabLog").gameObject.activeSelf);
    }

    [Fact]
    public void NotesReplaceEachOtherAndFadeOut()
    {
        Click("Play/BtnFile1");
        Click("Play/BtnFile2");
        // A newer note replaces the older one, so one frame later only the second is left. It
        // fades between about 1.2 s and 1.7 s and is then removed.
        Wait(Time.deltaTime);
        Assert.Equal(new[] { "[NOW USING FILE 2]" }, Notes());
        Wait(1.2f);
        Assert.InRange(Part("NoteHolder").GetChild(0).GetComponent<UnityEngine.UI.Text>().color.a, 0.01f, 0.5f);
        Wait(0.5f);
        Assert.Empty(Notes());
    }

    [Fact]
    public void SupportScreenSwitchesScreensAndPages()
    {
        Click("Play/BtnSupport");
        Assert.Equal("Support", Text("IntroMenu/Title"));
        Click("Support/BtnPageAccount");
        Wait(0.1f);
        Assert.True(Part("Pages/Account").gameObject.activeSelf);
        Assert.False(Part("Pages/Donate").gameObject.activeSelf);
        Click("Support/BtnPage");
        // Records holds one string per recorded platform call, so the page button is checked by
        // its OpenURL entry.
        Assert.Contains("Application.OpenURL https://example.org/space-miner", StandIn.Records);
        Click("Support/BtnBack");
        Assert.Equal("Play", Text("IntroMenu/Title"));
        Assert.False(Part("ScreenHolder/Support").gameObject.activeSelf);
    }
}
