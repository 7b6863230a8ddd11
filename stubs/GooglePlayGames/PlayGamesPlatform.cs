// Stand-in for the Google Play Games plug-in's platform: sign-in always succeeds, and the best
// score per leaderboard id is kept in memory while signed in.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static readonly Dictionary<string, long> best = new Dictionary<string, long>();
        readonly LocalUser user = new LocalUser();

        public static bool DebugLogEnabled { get; set; }

        /// <summary>The best score reported to each leaderboard id.</summary>
        public static IReadOnlyDictionary<string, long> Scores => best;

        /// <summary>Makes this platform Social.Active.</summary>
        public static PlayGamesPlatform Activate()
        {
            var platform = new PlayGamesPlatform();
            Social.Active = platform;
            // Every activation clears the scores, unlike Play Games, whose leaderboards persist on
            // the service.
            best.Clear();
            Console.WriteLine("[play games] activated");
            return platform;
        }

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Console.WriteLine("[play games] score " + score + " not sent to " + board + ": not signed in");
                callback(false);
                return;
            }
            if (!best.TryGetValue(board, out long old) || score > old) best[board] = score;
            Console.WriteLine("[play games] score " + score + " sent to " + board);
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            // This prints the stored bests instead of opening the Play Games leaderboard screen.
            Console.WriteLine("[play games] leaderboards:");
            foreach (var pair in best) Console.WriteLine("[play games]   " + pair.Key + ": " + pair.Value);
        }

        public void SignOut()
        {
            user.authenticated = false;
            Console.WriteLine("[play games] signed out");
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("[play games] signed in");
                callback(true);
            }
        }
    }
}
