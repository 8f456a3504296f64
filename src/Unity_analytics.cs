using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's analytics events, one custom event each.
/// </summary>
public class Unity_analytics : MonoBehaviour {

    public void CompleteGame(int totalScore) {
        Analytics.CustomEvent("completeGame", new Dictionary<string, object>() { { "totalScore", totalScore } });
    }

    public void ClickToRateAfterPlay() {
        Analytics.CustomEvent("clickToRateAfterPlay");
    }

    public void ClickToShareScreenshot() {
        Analytics.CustomEvent("clickToShareScreenshot");
    }
}
