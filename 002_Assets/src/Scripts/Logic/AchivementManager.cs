/*
 * Wraps the Leaderboard service in a singleton that is made on first use. Initialize starts
 * authentication, score and achievement reports are dropped while the player is not authenticated,
 * and playerList copies the loaded scores into PlayerData records.
 */
using System.Collections.Generic;
using UnityEngine;
using Services;

// One player of the leaderboard.
public class PlayerData
{
    public string Name;
    public int Rank;
    public long Value;
    public Texture2D Image;
}

// The leaderboard and achievements service: sign-in, scores, the ranked players.
public class AchivementManager
{
    static AchivementManager msInstance;

    public static AchivementManager Instance
    {
        get {
            if (msInstance == null)
                msInstance = new AchivementManager();
            return msInstance;
        }
    }

    public virtual void Initialize()
    {
        Leaderboard.Authenticate();
    }

    public virtual void ReportScore(long score, string leaderboardID)
    {
        // A report made before authentication finishes is neither queued nor retried here.
        if (Leaderboard.Authenticated)
            Leaderboard.ReportScore(score, leaderboardID);
    }

    public virtual void ReportAchievement(string achievementID)
    {
        if (Leaderboard.Authenticated)
            Leaderboard.ReportAchievement(achievementID);
    }

    public virtual void ResetAchievements()
    {
        // Unlike the reports, the reset is sent without checking authentication.
        Leaderboard.ResetAchievements();
    }

    // best rank first
    public virtual List<PlayerData> playerList
    {
        get {
            List<PlayerData> list = new List<PlayerData>();
            foreach (LeaderboardPlayer player in Leaderboard.LoadScores())
                list.Add(new PlayerData { Name = player.Name, Rank = player.Rank, Value = player.Value });
            return list;
        }
    }
}
