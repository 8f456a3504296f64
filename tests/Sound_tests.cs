using UnityEngine;
using Xunit;

public class Sound_tests {

    [Fact]
    public void MutesAndUnmutesEffectsAndMusicByVolume() {
        Engine.Reset();
        GameObject audio = new GameObject("Audio");
        Sound_output_controller output = audio.AddComponent<Sound_output_controller>();
        output.musicAudioSource = audio.AddComponent<AudioSource>();
        output.soundEffectSource1 = audio.AddComponent<AudioSource>();
        output.soundEffectSource2 = audio.AddComponent<AudioSource>();

        output.UpdateSoundEffectPlayback(false);
        Assert.Equal(new[] { 0f, 0f, 1f }, new[] { output.soundEffectSource1.volume, output.soundEffectSource2.volume, output.musicAudioSource.volume });
        output.UpdateMusicPlayback(false);
        output.UpdateSoundEffectPlayback(true);
        Assert.Equal(new[] { 1f, 1f, 0f }, new[] { output.soundEffectSource1.volume, output.soundEffectSource2.volume, output.musicAudioSource.volume });
    }
}
