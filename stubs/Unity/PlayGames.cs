// Stand-in for the sign-in service: Unity's Social API as the Play Games plug-in (GooglePlayGames) serves it.
// Sign-in always succeeds; what would be shown or reported is printed.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate()
        {
            Console.WriteLine("Play Games: platform activated");
        }
    }
}

namespace UnityEngine
{
    public class LocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("Play Games: signed in");
            callback(true);
        }
    }

    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Play Games: shows the achievements");
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Play Games: shows the leaderboard");
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("Play Games: score " + score + " reported to leaderboard '" + board + "'");
            // In this stub, score and progress reports always call back at once with true, while
            // Unity's Social API passes false when a report fails.
            callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("Play Games: achievement " + achievementID + " at " + progress + "%");
            callback(true);
        }
    }
}
