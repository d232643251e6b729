// Stand-in for Unity's Social API and the Google Play Games platform behind it, a sign-in service that
// is not rebuilt: it signs the local player in at once, without any network, keeps unlocked achievements,
// steps and submitted scores in memory, refuses reports while nobody is signed in, and writes a line each.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// In this stub it stays null until PlayGamesPlatform.Activate sets it, so Social calls
        /// throw before then. Unity instead falls back to its built-in local platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; private set; }
        public readonly HashSet<string> unlocked = new HashSet<string>();
        public readonly Dictionary<string, int> steps = new Dictionary<string, int>();
        public readonly List<long> scores = new List<long>();
        public bool authenticated { get; private set; }
        public string userName { get; private set; } = "";
        public ILocalUser localUser => this;

        // Each launch of the game activates a platform of its own.
        public static PlayGamesPlatform Activate()
        {
            Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// Signs in at once under the machine's user name and always reports success, unlike Play
        /// Games, which signs in over the network and can fail.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            userName = Environment.UserName;
            Console.WriteLine("Social: " + userName + " signed in");
            callback(true);
        }

        public void SignOut()
        {
            authenticated = false;
            userName = "";
            Console.WriteLine("Social: signed out");
        }

        private bool Report(string what, Action<bool> callback)
        {
            Console.WriteLine("Social: " + what + (authenticated ? "" : " refused, nobody is signed in"));
            callback(authenticated);
            return authenticated;
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (Report("achievement " + achievementID + " at " + progress + "%", callback) && progress >= 100) unlocked.Add(achievementID);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (Report("achievement " + achievementID + " +" + steps + " steps", callback)) this.steps[achievementID] = this.steps.GetValueOrDefault(achievementID) + steps;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Report("score " + score + " on " + board, callback)) scores.Add(score);
        }

        /// <summary>
        /// Prints the achievements here instead of opening the platform's achievements screen as
        /// Play Games does.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Console.WriteLine("Social: achievements: " + string.Join(", ", unlocked.Concat(steps.Select(s => s.Key + " (" + s.Value + " steps)"))));
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("Social: leaderboard: " + string.Join(", ", scores.OrderByDescending(s => s)));
        }
    }
}
