// Stand-in for the Google Play Games sign-in and leaderboard service, which can't be reached here.
// Signed in, it keeps the best score of each leaderboard and the unlocked achievements, logs each
// new one and calls back true; signed out, it calls back false.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public readonly LocalUser localUser = new LocalUser();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly HashSet<string> achievements = new HashSet<string>();

        public static PlayGamesPlatform Activate() => Instance;

        public void SignOut() => localUser.authenticated = false;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated && (!scores.TryGetValue(board, out long best) || score > best))
            {
                scores[board] = score;
                Debug.Log("Play Games: best score " + score + " on " + board);
            }
            callback(localUser.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (localUser.authenticated && progress >= 100 && achievements.Add(achievementID))
            {
                Debug.Log("Play Games: unlocked " + achievementID);
            }
            callback(localUser.authenticated);
        }

        public class LocalUser : ILocalUser
        {
            public bool authenticated { get; internal set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }
    }
}
