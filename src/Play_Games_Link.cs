using UnityEngine;

/// <summary>
/// Posts scores to the game's leaderboard through Social.
/// </summary>
public class Play_Games_Link : MonoBehaviour {

    public string leaderboardId;

    public void PostLeaderboardScore(int score) {
        Social.ReportScore(score, leaderboardId, (bool success) => {
            Debug.Log("Leaderboard score " + score + (success ? " posted" : " not posted"));
        });
    }
}
