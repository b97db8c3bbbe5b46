// Stand-in for Google Play Games (GooglePlayGames): signs the local player in, keeps the best score reported to
// each board for this launch and prints a board when shown. No Google service is reached.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>The Play Games platform, one a launch.</summary>
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private readonly SortedDictionary<string, long> _best = new SortedDictionary<string, long>();

        public static PlayGamesPlatform Instance { get; private set; }

        public bool authenticated { get; private set; }

        public ILocalUser localUser => this;

        /// Makes a new platform the active one, with nobody signed in yet.
        public static void Activate() => Social.Active = Instance = new PlayGamesPlatform();

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("Play Games: the local player is signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated && (!_best.TryGetValue(board, out long best) || score > best))
            {
                _best[board] = score;
            }
            callback(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            foreach (string board in _best.Keys)
            {
                ShowLeaderboardUI(board);
            }
        }

        public void ShowLeaderboardUI(string board) => Console.WriteLine("Leaderboard " + board + ": " + (_best.TryGetValue(board, out long best) ? "best " + best : "no scores"));
    }
}
