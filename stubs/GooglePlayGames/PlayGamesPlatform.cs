// Stand-in for the sign-in, achievements and leaderboard service (not reachable here): a local
// player signs in, answered on a later frame as the service does, unless REFUSE_SIGN_IN=1 refuses
// it; progress, increments and scores are kept in memory while signed in, and the "show" screens
// print what is kept.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    public class LocalUser
    {
        public bool authenticated;
    }

    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
        /// <summary>Makes sign-in fail, as when the player cancels it: REFUSE_SIGN_IN=1, or a test.</summary>
        internal static bool RefuseSignIn = Environment.GetEnvironmentVariable("REFUSE_SIGN_IN") == "1";

        public LocalUser localUser { get; } = new LocalUser();
        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
        public static PlayGamesPlatform Activate() => Instance;
        public static void Reset() => Instance = new PlayGamesPlatform();

        public void Authenticate(Action<bool> callback, bool silent) => Engine.Answer(() =>
        {
            localUser.authenticated = !RefuseSignIn;
            Console.WriteLine(RefuseSignIn ? "[games] sign-in refused" : "[games] signed in");
            callback(localUser.authenticated);
        });

        public void SignOut()
        {
            localUser.authenticated = false;
            Console.WriteLine("[games] signed out");
        }

        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            bool ok = localUser.authenticated;
            if (ok) Achievements[id] = Math.Max(progress, Achievements.GetValueOrDefault(id));
            callback(ok);
        }

        public void IncrementAchievement(string id, int steps, Action<bool> callback)
        {
            bool ok = localUser.authenticated;
            if (ok) Achievements[id] = Achievements.GetValueOrDefault(id) + steps;
            callback(ok);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = localUser.authenticated;
            if (ok) Scores[board] = score;
            callback(ok);
        }

        public void ShowAchievementsUI() =>
            Console.WriteLine("[games] achievements: " + string.Join(", ", Achievements.Select(a => a.Key + " " + a.Value)));

        public void ShowLeaderboardUI() =>
            Console.WriteLine("[games] leaderboard: " + string.Join(", ", Scores.Select(s => s.Key + " " + s.Value)));
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}
