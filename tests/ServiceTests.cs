/*
 * Checks the account and donation buttons on the support screen through notes, console output and
 * entries in StandIn.Records.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests : GameTest
{
    [Fact]
    public void PlayGamesSignsInAndOutAndShowsBoards()
    {
        Click("Play/BtnSupport");
        Click("Support/BtnPageAccount");
        // The first achievements click only logs in. The boards open on later clicks, once signed
        // in.
        Click("Account/BtnAchievements");
        Assert.Equal(new[] { "[ATTEMPTING LOGIN...]", "[LOGIN SUCCESSFUL!]" }, Notes());
        Assert.DoesNotContain("Social.ShowAchievementsUI", StandIn.Records);
        Click("Account/BtnAchievements");
        Click("Account/BtnLeaderboard");
        Assert.Contains("Social.ShowAchievementsUI", StandIn.Records);
        Assert.Equal("PlayGames.ShowLeaderboardUI YOUR_LEADERBOARD_SCORE_ID", StandIn.Records[^1]);
        // Signed in, BtnSignIn signs out. A later board click then logs in again.
        Click("Account/BtnSignIn");
        Assert.Equal("[SIGNED OUT]", Notes()[^1]);
        Click("Account/BtnLeaderboard");
        Assert.Equal("[LOGIN SUCCESSFUL!]", Notes()[^1]);
        Click("Support/BtnBack");
        // Starting a new game reports its score of 0 to the leaderboard.
        Click("Play/BtnStart");
        Assert.Contains("Social.ReportScore 0 YOUR_LEADERBOARD_SCORE_ID", StandIn.Records);
    }

    [Fact]
    public void DonationsAreUnpaidUnlessATestPays()
    {
        // Purchase results are written to the console, not to notes. Console.Out is captured here
        // and restored in finally so other tests keep their output.
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Click("Play/BtnSupport");
            Click("Donate/BtnDonate0060");
            Click("Donate/BtnRestore");
            Assert.Empty(Notes());
            Assert.Contains("OnPurchaseFailed: FAIL. Product: 'don0060'", output.ToString());
            Assert.Contains("RestorePurchases FAIL. Not supported on this platform.", output.ToString());
            // Once answersPaid is set, each of the four buttons answers with its own note, in this
            // order.
            UnityPurchasing.answersPaid = true;
            string[] thanks = { "[THANK YOU FOR YOUR SUPPORT]", "[THANK YOU FOR YOUR GENEROUS SUPPORT]", "[THE GAME WAS NOT WORTH THAT MUCH!]", "[YOU ARE FAR TOO KIND! THANKS!]" };
            string[] buttons = { "0060", "0140", "0300", "0800" };
            for (int i = 0; i < 4; i++)
            {
                Click("Donate/BtnDonate" + buttons[i]);
                Assert.Equal(thanks[i], Notes()[^1]);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
    }
}
