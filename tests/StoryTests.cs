/*
 * Drives long game flows: self-destruct, death, the quest chain, the log button and the ending
 * reached by selling altered antimatter. Quests advance on conditions checked as time runs, so
 * each step sets a condition, waits and reads currentQuestNum from the save file. Deaths and the
 * ending play timed animations, so each wait is sized to land just before or after a switch point.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StoryTests : GameTest
{
    [Fact]
    public void SelfDestructNeedsASecondClickWithinThreeSeconds()
    {
        StartGame();
        Click("Tabs/BtnTab0");
        // The first click arms self-destruct and tints the button orange. After 3.1 s it is white
        // again, so the next click only re-arms it.
        Click("TabSettings/BtnSelfDestruct");
        Assert.Equal("[CLICK AGAIN TO CONFIRM SELF-DESTRUCT]", Notes()[^1]);
        Assert.Equal(new Color(1, 0.64f, 0), Find<UnityEngine.UI.Image>("BtnSelfDestruct").color);
        Wait(3.1f);
        Assert.Equal(Color.white, Find<UnityEngine.UI.Image>("BtnSelfDestruct").color);
        Inv.loots[0].held = 3;
        PlMan before = Ship;
        Click("TabSettings/BtnSelfDestruct");
        Assert.True(Ship);
        Click("TabSettings/BtnSelfDestruct");
        // The confirmed self-destruct saves 50 credits, clears the cargo and hides the HUD and
        // menu. The old ship lasts until about 7 s, then a new one has hull 100 and energy 1000.
        Assert.Equal(50, Saved().credits);
        Assert.False(Part("HUD").gameObject.activeSelf);
        Assert.False(Part("MenuConst").gameObject.activeSelf);
        Assert.Equal(0, Inv.totalLoot);
        Wait(6.9f);
        Assert.Equal(before, Ship);
        Wait(0.2f);
        Assert.NotEqual(before, Ship);
        Assert.Equal(100, Ship.Hull);
        Assert.Equal(1000, Ship.Energy);
    }

    [Fact]
    public void EmptyHullOrEnergyKillsTheShip()
    {
        StartGame();
        // Zero energy kills at once: the HUD hides and explodeShip plays.
        Ship.Energy = 0;
        Assert.False(Part("HUD").gameObject.activeSelf);
        Assert.Equal("explodeShip", Ship.GetComponent<Animator>().playedState);
        Wait(7.1f);
        Ship.Hull = 0;
        // The file then holds 25 credits, half of the 50 a game has after StartGame.
        Assert.Equal(50 / 2, Saved().credits);
    }

    [Fact]
    public void QuestLineRunsToTheFinalQuest()
    {
        StartGame();
        Assert.Equal(20, Ship.Hull);
        Assert.Equal("Log", Text("Tabs/Title"));
        Assert.Equal("Log 1: Hull critical. Follow the marker above the station.", Text("TabLog/Text"));
        // Each step meets a condition, waits, and sees the next quest saved. The steps are
        // reaching Quest0, hull 95, 500 credits, reaching Quest3, and holding slot 11.
        Place(Part("Quest0").position);
        Wait(0.1f);
        Assert.Equal(1, Saved().currentQuestNum);
        Ship.Hull = 95;
        Wait(1);
        Assert.Equal(2, Saved().currentQuestNum);
        Save.Credits = 500;
        Wait(1);
        Assert.Equal(3, Saved().currentQuestNum);
        Assert.True(Part("HUD/GPSQuest").gameObject.activeSelf);
        Wait(0.1f);
        Vector3 goal = Part("Quest3").position - Ship.transform.position;
        // The ring's up vector is unit length, so the cross product over the goal length is the
        // sine of the angle between them. It must stay under 0.01.
        Assert.True(Vector3.Cross(Part("GPSQuest/Ring").up, goal).magnitude / goal.magnitude < 0.01f);
        Place(Part("Quest3").position);
        Wait(0.1f);
        Assert.Equal(1, Save.current.lastCore);
        Assert.Contains("Social.ReportProgress ACHIEVEMENT_ID_SECOND_CORE 100", StandIn.Records);
        Assert.Equal(4, Saved().currentQuestNum);
        Inv.loots[11].held = 1;
        Wait(1);
        Assert.Equal(5, Saved().currentQuestNum);
        Assert.True(Part("HUD/AlteredAntimatter").gameObject.activeSelf);
        Assert.Equal("Log 6: The antimatter has altered. Sell it at the first core.", Text("TabLog/Text"));
    }

    [Fact]
    public void AQuestLeftByExitChecksNoOtherGame()
    {
        // Slot 1's quest 2 waits for 500 credits. After Exit and a new game on slot 2, reaching
        // 500 there must leave slot 2's quest at 0.
        File.WriteAllText(SaveFile(1), JsonUtility.ToJson(new SaveMan.GameVars { credits = 100, currentQuestNum = 2, controlScheme = 1 }));
        StartGame();
        Click("Tabs/BtnTab0");
        Click("TabSettings/BtnExit");
        Click("Play/BtnFile2");
        StartGame();
        Save.Credits = 500;
        Wait(1.1f);
        Assert.Equal(0, Save.current.currentQuestNum);
    }

    [Fact]
    public void LogButtonPlaysAndStops()
    {
        StartGame();
        Assert.True(Part("BtnLog/Stop").gameObject.activeSelf);
        Click("TabLog/BtnLog");
        Assert.True(Part("BtnLog/Play").gameObject.activeSelf);
        Click("TabLog/BtnLog");
        Assert.True(Part("BtnLog/Stop").gameObject.activeSelf);
        // The log stops on its own within five seconds, and the button shows Play again.
        Wait(5);
        Assert.True(Part("BtnLog/Play").gameObject.activeSelf);
    }

    [Fact]
    public void SellingAlteredAntimatterAtTheFirstCoreEndsTheGame()
    {
        Click("Play/BtnSupport");
        Click("Support/BtnPageAccount");
        Click("Account/BtnSignIn");
        Click("Support/BtnBack");
        File.WriteAllText(SaveFile(1), JsonUtility.ToJson(new SaveMan.GameVars { credits = 1000, score = 2000000, currentQuestNum = 5, controlScheme = 1 }));
        Click("Play/BtnStart");
        Wait(0.1f);
        Inv.loots[11].held = 1;
        Click("MenuConst/BtnMenu");
        Place(new Vector2(0, 5));
        Wait(0.1f);
        Click("Tabs/BtnTab2");
        Click("TabInventory/BtnSell");
        Wait(0.3f);
        // Selling drops the saved credits from 1000 to 750. The ending then runs on timers: the
        // core explodes, the ship about 9 s later, and the credits roll about 3 s after that.
        Assert.Equal(750, Saved().credits);
        Assert.Equal("explodeCore", Find<Animator>("CoreList/Core0").playedState);
        Wait(9);
        Assert.Equal("explodeShip", Ship.GetComponent<Animator>().playedState);
        Wait(3);
        Assert.Equal("Credits", Find<Animator>("Credits").playedState);
        Click("Credits/BtnContinue");
        // The reported final score is 2000500, 500 above the saved 2000000.
        Assert.Contains("Analytics.CustomEvent gameOver score=2000500", StandIn.Records);
        Wait(2.1f);
        Assert.Equal("Support", Text("IntroMenu/Title"));
        Assert.Contains("Social.ReportProgress YOUR_ACHIEVEMENT_VICTORY_ID 100", StandIn.Records);
        Assert.Contains("Social.ReportProgress YOUR_ACHIEVEMENT_MILLION_CREDITS_ID 100", StandIn.Records);
        Assert.Equal("PlayGames.ShowLeaderboardUI YOUR_LEADERBOARD_SCORE_ID", StandIn.Records[^1]);
    }
}
