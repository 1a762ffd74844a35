// Stand-in for the PlayFab leaderboard service: the best score per statistic, kept in memory for
// this run, and a log line for each score sent. No server is reached.
using System.Collections.Generic;
using UnityEngine;

public class PlayFabManager : MonoBehaviour
{
    Dictionary<string, int> bestScores = new Dictionary<string, int>();

    public void SendScoreToLeaderboard(string statistic, int score, string leaderboardName)
    {
        if (!bestScores.TryGetValue(statistic, out int best) || score > best)
            bestScores[statistic] = best = score;
        Debug.Log("Leaderboard " + leaderboardName + ": " + statistic + " " + score + " sent, best " + best);
    }
}
