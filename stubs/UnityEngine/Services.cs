// Stand-in for the game services the scripts call (Unity Social with Google Play Games, Unity
// Analytics): no such service can be reached here. Each request is kept in StandIn.Records and
// printed; the local user's sign-in succeeds, and a report succeeds while signed in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>Named only by a using in the scripts.</summary>
    public static class GameCenterPlatform { }
}

namespace UnityEngine
{
    public static class Social
    {
        internal static bool signedIn;

        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get { return signedIn; } }

            public void Authenticate(Action<bool> callback)
            {
                signedIn = true;
                StandIn.Record("Social.Authenticate");
                callback(true);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            StandIn.Record("Social.ReportProgress " + achievementID + " " + progress);
            callback(signedIn);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            StandIn.Record("Social.ReportScore " + score + " " + board);
            callback(signedIn);
        }

        public static void ShowAchievementsUI() { StandIn.Record("Social.ShowAchievementsUI"); }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            StandIn.Record("Analytics.CustomEvent " + customEventName + " " + string.Join(" ", eventData.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static void Activate() { UnityEngine.StandIn.Record("PlayGames.Activate"); }

        public void SignOut()
        {
            UnityEngine.Social.signedIn = false;
            UnityEngine.StandIn.Record("PlayGames.SignOut");
        }

        public void ShowLeaderboardUI(string leaderboardId) { UnityEngine.StandIn.Record("PlayGames.ShowLeaderboardUI " + leaderboardId); }
    }
}
