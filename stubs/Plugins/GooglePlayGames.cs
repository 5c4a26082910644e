// Stand-in for the Google Play Games plug-in (namespaces GooglePlayGames and GooglePlayGames.BasicApi):
// the social platform, with sign-in, achievements and scores kept in memory. Written from the calls in src/.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    /// <summary>Client settings; made with new PlayGamesClientConfiguration.Builder().Build().</summary>
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    /// <summary>The Play Games platform; Activate makes it Social.Active. Reports are recorded in
    /// Achievements (id -> progress) and Scores (board -> score) and answered true.</summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public string userName
            {
                get { return authenticated ? "Player" : string.Empty; }
            }

            public string id
            {
                get { return authenticated ? "1" : string.Empty; }
            }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null)
                {
                    callback(true);
                }
            }
        }

        private readonly LocalUser user = new LocalUser();

        static PlayGamesPlatform()
        {
            Engine.ResetHooks += Reset;
        }

        public static PlayGamesPlatform Instance { get; private set; }

        /// <summary>Achievement id -> last reported progress (shared by every instance).</summary>
        public static Dictionary<string, double> Achievements { get; } = new Dictionary<string, double>();

        /// <summary>Leaderboard id -> last reported score (shared by every instance).</summary>
        public static Dictionary<string, long> Scores { get; } = new Dictionary<string, long>();

        public ILocalUser localUser
        {
            get { return user; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            if (Instance == null)
            {
                Instance = new PlayGamesPlatform();
            }
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null)
            {
                Instance = new PlayGamesPlatform();
            }
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>Forgets the instance, its sign-in and all reports.</summary>
        public static void Reset()
        {
            if (Instance != null)
            {
                Instance.user.authenticated = false;
            }
            Instance = null;
            Achievements.Clear();
            Scores.Clear();
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievements[achievementID] = progress;
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = score;
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}
