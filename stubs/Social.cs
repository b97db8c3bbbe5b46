// Stand-in for the engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): it hands every call to
// the active platform.
using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The player on this device.</summary>
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    /// <summary>A service with sign-in and leaderboards.</summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);

        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    /// <summary>The active social platform's calls.</summary>
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }

        public static SocialPlatforms.ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}
