using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class Menu_tests : Scene_test {

    private Gameplay_menu_control Menu() {
        return scene.menu;
    }

    [Fact]
    public void MenuShowsTheSavedSoundSettingsAndHighScoreOnceLoaded() {
        WriteSaveFile(7, 3, false);
        Engine.Frame();
        Assert.Equal(new[] { false, true, true, false }, new[] { Menu().soundEffectsToggle.onIcon.activeSelf, Menu().soundEffectsToggle.offIcon.activeSelf, Menu().musicToggle.onIcon.activeSelf, Menu().musicToggle.offIcon.activeSelf });
        Assert.Equal("Hi - 7", Menu().hiScoreText.text);
        Assert.Equal(new[] { "Hi score fade in" }, Menu().hiScoreText.GetComponent<Animation>().played);
    }

    [Fact]
    public void PauseStopsTimeAndTapsUntilResumedAndTheMenuRunsTimeAgain() {
        StartRound();
        GameObject bar = WaitFor("Freddo");
        Menu().ShowPauseMenu();
        Assert.True(Menu().pausePanel.GetComponent<Animator>().GetBool("Visible"));
        string hud = Hud();
        Vector3 position = bar.transform.position;
        Tap(bar);
        Engine.Run(2);
        Assert.Equal(hud, Hud());
        Assert.Equal(position, bar.transform.position);

        Menu().HidePauseMenu();
        Assert.False(Menu().pausePanel.GetComponent<Animator>().GetBool("Visible"));
        Tap(bar);
        Assert.Equal("1", scene.mainGame.freddoCountText.text);

        Menu().ShowPauseMenu();
        Menu().BackToMenu();
        Assert.Equal("main_menu", SceneManager.loadedScene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void GameOverSavesAndSummarisesAndKeepsOnlyAHigherHighScore() {
        StartRound();
        Tap(WaitFor("Freddo"));
        Tap(WaitFor("Freddo"));
        RunUntilGameOver();
        Engine.Run(10);
        Assert.Equal(new[] { "highScore=2", "gamesPlayed=1", "totalScore=2" }, SaveFile().Take(3));
        Assert.Contains("ReportScore 2", log.ToString());
        Assert.Contains("Analytics completeGame totalScore=2", log.ToString());
        Assert.False(scene.soundPlayer.musicSource.isPlaying);
        Assert.Equal(new[] { "Out of time!", "2", "" }, new[] { Menu().causeText.text, Menu().totalAmountText.text, Menu().highscoreAmountText.text });
        Assert.Contains("Game over highscore", Menu().highscoreText.played);
        Assert.Equal(new[] { "gameOverClip", "scoreIncreaseDingClip", "crowdClip" }, Sounds().Intersect(new[] { "gameOverClip", "scoreIncreaseDingClip", "crowdClip" }));
        // The count shows 0 and 1 on its way, then the final 2: a ding each.
        Assert.Equal(3, Sounds().Count(sound => sound == "scoreIncreaseDingClip"));
        Assert.Equal(new[] { "Game over total label", "Game over total label right" }, Menu().shareButton.played.Concat(Menu().nextButton.played));

        scene = Gameplay_scene.Build();
        StartRound();
        Assert.Equal("Hi - 2", Menu().hiScoreText.text);
        Tap(WaitFor("Freddo"));
        RunUntilGameOver();
        Engine.Run(10);
        Assert.Equal("HIGH - 2", Menu().highscoreAmountText.text);
        Assert.Equal(new[] { "highScore=2", "gamesPlayed=2", "totalScore=3" }, SaveFile().Take(3));
    }

    [Fact]
    public void ContinueRoutesByGamesPlayedAndNextGoesToTheMenu() {
        WriteSaveFile(5, 1, true);
        Engine.Frame();
        Menu().ContinueToMenuFromGameOver();
        Assert.Equal("main_menu", SceneManager.loadedScene);

        WriteSaveFile(5, 2, true);
        scene = Gameplay_scene.Build();
        Engine.Frame();
        Menu().ContinueToMenuFromGameOver();
        Assert.Null(SceneManager.loadedScene);
        Assert.Equal(new object[] { 0f, false, true }, new object[] { Menu().gameOverGroup.alpha, Menu().gameOverGroup.interactable, Menu().rateGroup.interactable });
        Assert.Equal(new[] { "Game over main fade" }, Menu().ratePanel.played);

        WriteSaveFile(5, 3, true);
        scene = Gameplay_scene.Build();
        Engine.Frame();
        for (int press = 0; press < 6; press++) {
            SceneManager.loadedScene = null;
            Menu().ContinueToMenuFromGameOver();
            Assert.Equal("main_menu", SceneManager.loadedScene);
        }
        Assert.InRange(log.ToString().Split("Advertisement shown").Length - 1, 1, 5);

        SceneManager.loadedScene = null;
        Menu().NextButton();
        Assert.Equal("main_menu", SceneManager.loadedScene);
    }

    [Fact]
    public void RateSendsTheEventOpensTheStoreAndGoesToTheMenu() {
        Engine.Frame();
        Menu().ClickToRate();
        Assert.Contains("Analytics clickToRateAfterPlay", log.ToString());
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", log.ToString());
        Assert.Equal("main_menu", SceneManager.loadedScene);
    }

    [Fact]
    public void ShareSavesAPngScreenshotAndHandsItToTheShareSheet() {
        StartRound();
        SetField("myMoney", 0.1f);
        GameObject bar = WaitFor("Freddo");
        bar.GetComponent<Freddo_script>().price = 0.25f;
        Tap(bar);
        Menu().ShareButton();
        Assert.Equal(new[] { "1", "£0.25" }, new[] { Menu().socialTotalText.text, Menu().socialSpendText.text });
        Assert.Equal(1, Menu().screenshotGroup.alpha);

        Engine.Frame();
        Assert.Equal(new[] { 1f, 0f }, new[] { Menu().gameOverGroup.alpha, Menu().screenshotGroup.alpha });
        string screenshot = Directory.GetFiles(folder, "*.png").Single();
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(screenshot).Take(4));
        Assert.Contains("Analytics clickToShareScreenshot", log.ToString());
        Assert.Contains("startActivity android.intent.action.SEND type image/jpeg extras android.intent.extra.STREAM=android.net.Uri(file://" + screenshot + ")", log.ToString());
    }

    [Fact]
    public void SoundToggleMutesAndUnmutesEffectsAndMusicByVolume() {
        Sound_player sound = scene.soundPlayer;
        scene.soundOutput.UpdateSoundEffectPlayback(false);
        Assert.Equal(new[] { 1f, 0f, 0f }, new[] { sound.musicSource.volume, sound.effectsSource.volume, sound.jackpotSource.volume });
        scene.soundOutput.UpdateMusicPlayback(false);
        scene.soundOutput.UpdateSoundEffectPlayback(true);
        Assert.Equal(new[] { 0f, 1f, 1f }, new[] { sound.musicSource.volume, sound.effectsSource.volume, sound.jackpotSource.volume });
        scene.soundOutput.UpdateMusicPlayback(true);
        Assert.Equal(1, sound.musicSource.volume);
    }
}
