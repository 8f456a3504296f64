using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the HUD's text animations: the intro, the warnings, the gold rush banner and the bounces
/// of the bar count and the money. Each plays a named clip on the Animation it belongs to.
/// </summary>
public class Animation_control : MonoBehaviour {

    public Animation readyText;
    public Animation goText;
    public Animation lowMoneyText;
    public Animation lowTimeText;
    public Animation goldRushText;
    public Animation freddoCountText;
    public Animation moneyText;

    /// <summary>
    /// The ready text, then the go text. Both clips end inside the 2.3 s that Main_game waits
    /// before play starts.
    /// </summary>
    public IEnumerator StartGameText() {
        readyText.Play("Ready text");

        yield return new WaitForSeconds(1.2f);

        goText.Play("Go text");
    }

    public void LowMoneyWarning() {
        lowMoneyText.Play("Low money warning");
    }

    public void LowTimeWarning() {
        lowTimeText.Play("Low time warning");
    }

    public void SlideGoldRushText() {
        goldRushText.Play("Gold rush slide");
    }

    public void BounceFreddoText() {
        freddoCountText.Play("Text bounce");
    }

    public void BounceMoneyText() {
        moneyText.Play("Text bounce");
    }
}
