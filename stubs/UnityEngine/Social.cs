// Stand-in for the Unity engine (UnityEngine.Social and UnityEngine.SocialPlatforms): the social platform
// interfaces and the static Social front. Written from the calls in src/.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(System.Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
    }

    /// <summary>
    /// Unity's ISocialPlatform also declares loading of achievements, scores and leaderboards and
    /// the ShowAchievementsUI and ShowLeaderboardUI calls; this stub keeps only the local user and
    /// the two reports.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, System.Action<bool> callback);
        void ReportScore(long score, string board, System.Action<bool> callback);
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    /// <summary>Forwards to Active; by default a local platform whose user never signs in and whose reports fail.</summary>
    public static class Social
    {
        private static ISocialPlatform active = new LocalPlatform();

        public static ISocialPlatform Active
        {
            get { return active; }
            set { active = value ?? new LocalPlatform(); }
        }

        public static ILocalUser localUser
        {
            get { return active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
        {
            active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, System.Action<bool> callback)
        {
            active.ReportScore(score, board, callback);
        }

        /// <summary>
        /// Unity's Social has no such member; it puts a new local platform back in place and drops
        /// any platform a caller assigned to Active.
        /// </summary>
        internal static void ResetState()
        {
            active = new LocalPlatform();
        }

        private sealed class LocalPlatform : ISocialPlatform
        {
            private readonly LocalUser user = new LocalUser();

            public ILocalUser localUser
            {
                get { return user; }
            }

            public void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
            {
                if (callback != null)
                {
                    callback(false);
                }
            }

            public void ReportScore(long score, string board, System.Action<bool> callback)
            {
                if (callback != null)
                {
                    callback(false);
                }
            }
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public string userName
            {
                get { return ""; }
            }

            public string id
            {
                get { return ""; }
            }

            public void Authenticate(System.Action<bool> callback)
            {
                if (callback != null)
                {
                    callback(false);
                }
            }
        }
    }
}
