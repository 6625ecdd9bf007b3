// Stand-in for Google Play Games services (a sign-in service, not rebuilt): the local user signs in
// at once; scores per leaderboard, achievement steps and unlocks, and cloud save slots are kept in
// memory for the run, and each report is logged.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public string userName
            {
                get { return authenticated ? "Player" : ""; }
            }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("Google Play: signed in");
                callback(true);
            }
        }

        private readonly LocalUser user = new LocalUser();
        private readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        private readonly Dictionary<string, int> steps = new Dictionary<string, int>();
        private readonly HashSet<string> unlocked = new HashSet<string>();
        private readonly Dictionary<int, byte[]> slots = new Dictionary<int, byte[]>();
        private string defaultLeaderboard;

        /// <summary>
        /// This stub logs every call whatever this flag is set to. In the plugin the flag turns its
        /// debug logging on and off.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }

        /// <summary>Makes a new platform Social.Active.</summary>
        public static void Activate()
        {
            Social.Active = new PlayGamesPlatform();
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void SetDefaultLeaderboardForUI(string leaderboardId)
        {
            defaultLeaderboard = leaderboardId;
        }

        private bool SignedIn(string call, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Debug.Log("Google Play: " + call + " refused, not signed in");
                if (callback != null) callback(false);
            }
            return user.authenticated;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!SignedIn("score", callback)) return;
            long best;
            scores[board] = scores.TryGetValue(board, out best) ? Math.Max(best, score) : score;
            Debug.Log("Google Play: score " + score + " reported to " + board + " (best " + scores[board] + ")");
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!SignedIn("achievement", callback)) return;
            if (progress >= 100 && unlocked.Add(achievementID)) Debug.Log("Google Play: achievement " + achievementID + " unlocked");
            callback(true);
        }

        public void IncrementAchievement(string achievementID, int stepsToIncrement, Action<bool> callback)
        {
            if (!SignedIn("achievement", callback)) return;
            int total;
            steps.TryGetValue(achievementID, out total);
            steps[achievementID] = total + stepsToIncrement;
            Debug.Log("Google Play: achievement " + achievementID + " +" + stepsToIncrement + " steps (" + steps[achievementID] + " in all)");
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            long best;
            scores.TryGetValue(defaultLeaderboard ?? "", out best);
            Debug.Log("Google Play: leaderboard " + defaultLeaderboard + ", best score " + best);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Google Play: achievements, unlocked [" + string.Join(" ", unlocked) + "], steps [" +
                      string.Join(" ", steps) + "]");
        }

        public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
        {
            if (!SignedIn("cloud save", null))
            {
                listener.OnStateSaved(false, slot);
                return;
            }
            slots[slot] = (byte[]) data.Clone();
            Debug.Log("Google Play: cloud slot " + slot + " saved, " + data.Length + " bytes");
            listener.OnStateSaved(true, slot);
        }

        public void LoadState(int slot, OnStateLoadedListener listener)
        {
            if (!SignedIn("cloud load", null))
            {
                listener.OnStateLoaded(false, slot, null);
                return;
            }
            byte[] data;
            slots.TryGetValue(slot, out data);
            Debug.Log("Google Play: cloud slot " + slot + " loaded, " + (data == null ? "empty" : data.Length + " bytes"));
            listener.OnStateLoaded(true, slot, data);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener
    {
        void OnStateLoaded(bool success, int slot, byte[] data);

        byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);

        void OnStateSaved(bool success, int slot);
    }
}
