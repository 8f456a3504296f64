/*
 * Switches game audio on or off by setting volumes to 1 or 0 instead of stopping playback. One
 * method handles the music source and the other handles the sound-effect sources.
 */
using System.Collections;
using UnityEngine;

public class Sound_output_controller : MonoBehaviour {

    public AudioSource musicAudioSource;
    public AudioSource soundEffectSource1;
    public AudioSource soundEffectSource2;
    public AudioSource soundEffectSource3;

    private ArrayList soundEffectArray;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Collects only the effect sources that are assigned, skipping any slot that is unset.
    /// </summary>
    private void SetUpSoundEffectArray() {
        soundEffectArray = new ArrayList();

        if (soundEffectSource1 != null) {
            soundEffectArray.Add(soundEffectSource1);
        }
        if (soundEffectSource2 != null) {
            soundEffectArray.Add(soundEffectSource2);
        }
        if (soundEffectSource3 != null) {
            soundEffectArray.Add(soundEffectSource3);
        }
    }

    public void UpdateSoundEffectPlayback(bool enabled) {
        // The list is built on the first call and reused afterwards, so a source assigned later is
        // not included.
        if (soundEffectArray == null) {
            SetUpSoundEffectArray();
        }

        foreach (AudioSource soundSource in soundEffectArray) {
            if (enabled) {
                soundSource.volume = 1;
            } else {
                soundSource.volume = 0;
            }
        }
    }

    public void UpdateMusicPlayback(bool enabled) {

        if (enabled) {
            musicAudioSource.volume = 1;
        } else {
            musicAudioSource.volume = 0;
        }
    }
}
