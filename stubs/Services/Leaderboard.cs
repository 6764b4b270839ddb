// Stands in for the leaderboard/achievement service (Game Center / Google Play games): the local player is
// signed in at once; the ranked players are what a test puts in Players; achievements are printed, resets counted.
using System.Collections.Generic;

namespace Services
{
    public class LeaderboardPlayer
    {
        public string Name;
        public int Rank;
        public long Value;
    }

    public static class Leaderboard
    {
        public static bool Authenticated;
        public static int AchievementResets;
        public static readonly List<LeaderboardPlayer> Players = new List<LeaderboardPlayer>();

        public static void Authenticate()
        {
            Authenticated = true;
        }

        public static void ReportScore(long score, string board)
        {
        }

        public static void ReportAchievement(string id)
        {
            UnityEngine.Debug.Log("Leaderboard: achievement " + id);
        }

        public static void ResetAchievements()
        {
            AchievementResets++;
        }

        // the board's players, best rank first
        public static List<LeaderboardPlayer> LoadScores()
        {
            var list = new List<LeaderboardPlayer>(Players);
            list.Sort((a, b) => a.Rank.CompareTo(b.Rank));
            return list;
        }

        public static void Reset()
        {
            Authenticated = false;
            AchievementResets = 0;
            Players.Clear();
        }
    }
}
