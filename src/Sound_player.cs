using UnityEngine;

/// <summary>
/// Plays the game's sounds. Each effect is a one-shot of its own clip on the effects source, the
/// jackpot loops on a source of its own, and the music has its own. These are the sources that
/// Sound_output_controller mutes.
/// </summary>
public class Sound_player : MonoBehaviour {

    public AudioSource musicSource;
    public AudioSource effectsSource;
    public AudioSource jackpotSource;

    public AudioClip cashAppearClip;
    public AudioClip fanFareClip;
    public AudioClip croakClip;
    public AudioClip freddoPopClip;
    public AudioClip cashPopClip;
    public AudioClip hourGlassPopClip;
    public AudioClip gameOverClip;
    public AudioClip wooshClip;
    public AudioClip crowdClip;
    public AudioClip scoreIncreaseDingClip;

    public void Play_CashAppear() {
        effectsSource.PlayOneShot(cashAppearClip);
    }

    public void Play_FanFare() {
        effectsSource.PlayOneShot(fanFareClip);
    }

    public void Play_Croak() {
        effectsSource.PlayOneShot(croakClip);
    }

    public void Play_FreddoPop() {
        effectsSource.PlayOneShot(freddoPopClip);
    }

    public void Play_CashPop() {
        effectsSource.PlayOneShot(cashPopClip);
    }

    public void Play_HourGlassPop() {
        effectsSource.PlayOneShot(hourGlassPopClip);
    }

    public void Play_GameOver() {
        effectsSource.PlayOneShot(gameOverClip);
    }

    public void Play_Woosh() {
        effectsSource.PlayOneShot(wooshClip);
    }

    public void Play_Crowd() {
        effectsSource.PlayOneShot(crowdClip);
    }

    public void Play_ScoreIncreaseDing() {
        effectsSource.PlayOneShot(scoreIncreaseDingClip);
    }

    public void Stop_music() {
        musicSource.Stop();
    }

    /// <summary>
    /// The jackpot source holds its clip from the scene and loops it until StopJackpot.
    /// </summary>
    public void StartJackpot() {
        jackpotSource.loop = true;
        jackpotSource.Play();
    }

    public void StopJackpot() {
        jackpotSource.Stop();
    }
}
