// Stand-in for the Play Games plug-in (GooglePlayGames.PlayGamesPlatform): sign-in, and the player's
// best score per leaderboard and unlocked achievements, kept for the run. Signed out, reports fail.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly HashSet<string> achievements = new HashSet<string>();

        public static PlayGamesPlatform Instance { get; private set; }

        /// <summary>Makes Play Games the platform behind Social, as each launch of the game does.</summary>
        public static void Activate() => Social.Active = Instance = new PlayGamesPlatform();

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("Play Games: signed in");
            callback(true);
        }

        public void SignOut()
        {
            authenticated = false;
            Console.WriteLine("Play Games: signed out");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated) scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated && progress >= 100 && achievements.Add(achievementID)) Console.WriteLine("Play Games: achievement unlocked " + achievementID);
            callback(authenticated);
        }

        public void ShowLeaderboardUI() =>
            Console.WriteLine("Play Games leaderboards:" + string.Concat(scores.Select(pair => " " + pair.Key + " " + pair.Value)));

        public void ShowAchievementsUI() => Console.WriteLine("Play Games achievements: " + string.Join(" ", achievements));
    }
}
