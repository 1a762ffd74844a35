using UnityEngine;

public class GameManager : MonoBehaviour
{
    public string GetLeaderboardName
    {
        get { return GPGSIds.leaderboard_totalhighscores; }
    }
}
