/*
 * Drives the menu, pause, game-over, share and sound-toggle paths of the gameplay scene and checks
 * them through the texts, canvas groups, animations and log lines that the stubs record. Several
 * tests rebuild the scene with Gameplay_scene.Build to play a second round or load another save
 * file, and they read back the save file and the log written during the test.
 * SceneManager.loadedScene is static, so tests set it to null before a call whose routing they
 * check.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class Menu_tests : Scene_test {

    [Fact]
    public void MenuShowsTheSavedSoundSettingsAndHighScoreOnceLoaded() {
        // The first number shows as the high score; the expected icons are sound effects off and
        // music on.
        WriteSaveFile(7, 3, false);
        Engine.Frame();
        // The four flags are the effects on, effects off, music on and music off icons.
        Assert.Equal(new[] { false, true, true, false }, new[] { scene.menu.soundEffectsToggle.onIcon.activeSelf, scene.menu.soundEffectsToggle.offIcon.activeSelf, scene.menu.musicToggle.onIcon.activeSelf, scene.menu.musicToggle.offIcon.activeSelf });
        Assert.Equal("Hi - 7", scene.menu.hiScoreText.text);
        Assert.Equal(new[] { "Hi score fade in" }, scene.menu.hiScoreText.GetComponent<Animation>().played);
    }

    [Fact]
    public void PauseStopsTimeAndTapsUntilResumedAndTheMenuRunsTimeAgain() {
        StartRound();
        GameObject bar = WaitFor("Freddo");
        // While paused, the HUD and the bar's position must stay fixed for two seconds, and the
        // tap must buy nothing.
        scene.menu.ShowPauseMenu();
        Assert.True(scene.menu.pausePanel.GetComponent<Animator>().GetBool("Visible"));
        string hud = Hud();
        Vector3 position = bar.transform.position;
        Tap(bar);
        Engine.Run(2);
        Assert.Equal(hud, Hud());
        Assert.Equal(position, bar.transform.position);

        scene.menu.HidePauseMenu();
        Assert.False(scene.menu.pausePanel.GetComponent<Animator>().GetBool("Visible"));
        // After resuming, the same bar can be bought, making the count 1.
        Tap(bar);
        Assert.Equal("1", scene.mainGame.freddoCountText.text);

        scene.menu.ShowPauseMenu();
        scene.menu.BackToMenu();
        Assert.Equal("main_menu", SceneManager.loadedScene);
        // Going back to the menu from pause must leave Time.timeScale at 1 again.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void GameOverSavesAndSummarisesAndKeepsOnlyAHigherHighScore() {
        StartRound();
        // Two bars bought, so the round scores 2.
        Tap(WaitFor("Freddo"));
        Tap(WaitFor("Freddo"));
        RunUntilGameOver();
        Engine.Run(10);
        // The first three save-file lines hold high score, games played and total score.
        Assert.Equal(new[] { "highScore=2", "gamesPlayed=1", "totalScore=2" }, SaveFile().Take(3));
        Assert.Contains("ReportScore 2", log.ToString());
        Assert.Contains("Analytics completeGame totalScore=2", log.ToString());
        Assert.False(scene.soundPlayer.musicSource.isPlaying);
        // Score 2 was a new high, so the high-score amount text stays empty and its animation
        // plays.
        Assert.Equal(new[] { "Out of time!", "2", "" }, new[] { scene.menu.causeText.text, scene.menu.totalAmountText.text, scene.menu.highscoreAmountText.text });
        Assert.Contains("Game over highscore", scene.menu.highscoreText.played);
        // Intersect keeps the order of first appearance in Sounds, so game over, ding and crowd
        // must first sound in that order.
        Assert.Equal(new[] { "gameOverClip", "scoreIncreaseDingClip", "crowdClip" }, Sounds().Intersect(new[] { "gameOverClip", "scoreIncreaseDingClip", "crowdClip" }));
        // The count shows 0 and 1 on its way, then the final 2: a ding each.
        Assert.Equal(3, Sounds().Count(sound => sound == "scoreIncreaseDingClip"));
        // The total label plays on the share button, then its right-hand version on the next
        // button.
        Assert.Equal(new[] { "Game over total label", "Game over total label right" }, scene.menu.shareButton.played.Concat(scene.menu.nextButton.played));

        // A rebuilt scene must show the saved high score 2 before play.
        scene = Gameplay_scene.Build();
        StartRound();
        Assert.Equal("Hi - 2", scene.menu.hiScoreText.text);
        Tap(WaitFor("Freddo"));
        RunUntilGameOver();
        Engine.Run(10);
        // Scoring 1 sets no record, so the old high 2 is shown and kept, with games 2 and total 2
        // + 1 = 3.
        Assert.Equal("HIGH - 2", scene.menu.highscoreAmountText.text);
        Assert.Equal(new[] { "highScore=2", "gamesPlayed=2", "totalScore=3" }, SaveFile().Take(3));
    }

    [Fact]
    public void ContinueRoutesByGamesPlayedAndNextGoesToTheMenu() {
        // Save files that differ only in their second number, 1, 2 then 3, send Continue to
        // different places.
        WriteSaveFile(5, 1, true);
        Engine.Frame();
        scene.menu.ContinueToMenuFromGameOver();
        Assert.Equal("main_menu", SceneManager.loadedScene);

        WriteSaveFile(5, 2, true);
        scene = Gameplay_scene.Build();
        Engine.Frame();
        scene.menu.ContinueToMenuFromGameOver();
        // With 2, Continue loads no scene but hides the game-over group and opens the rate panel.
        Assert.Null(SceneManager.loadedScene);
        Assert.Equal(new object[] { 0f, false, true }, new object[] { scene.menu.gameOverGroup.alpha, scene.menu.gameOverGroup.interactable, scene.menu.rateGroup.interactable });
        Assert.Equal(new[] { "Game over main fade" }, scene.menu.ratePanel.played);

        WriteSaveFile(5, 3, true);
        scene = Gameplay_scene.Build();
        Engine.Frame();
        // With 3, each of six presses goes to the menu, and one to five of them show an advert,
        // counted by the stub's log line.
        for (int press = 0; press < 6; press++) {
            SceneManager.loadedScene = null;
            scene.menu.ContinueToMenuFromGameOver();
            Assert.Equal("main_menu", SceneManager.loadedScene);
        }
        Assert.InRange(log.ToString().Split("Advertisement shown").Length - 1, 1, 5);

        SceneManager.loadedScene = null;
        // Next goes straight to the menu.
        scene.menu.NextButton();
        Assert.Equal("main_menu", SceneManager.loadedScene);
    }

    [Fact]
    public void RateSendsTheEventOpensTheStoreAndGoesToTheMenu() {
        Engine.Frame();
        // Rating logs its analytics event, opens the store page by URL and then loads the menu.
        scene.menu.ClickToRate();
        Assert.Contains("Analytics clickToRateAfterPlay", log.ToString());
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", log.ToString());
        Assert.Equal("main_menu", SceneManager.loadedScene);
    }

    [Fact]
    public void ShareSavesAPngScreenshotAndHandsItToTheShareSheet() {
        StartRound();
        // £0.10 against a 25p bar; the share texts then show one bar and £0.25 spent.
        SetField("myMoney", 0.1f);
        GameObject bar = WaitFor("Freddo");
        bar.GetComponent<Freddo_script>().price = 0.25f;
        Tap(bar);
        scene.menu.ShareButton();
        Assert.Equal(new[] { "1", "£0.25" }, new[] { scene.menu.socialTotalText.text, scene.menu.socialSpendText.text });
        // The screenshot group shows only until the next frame; after it the game-over group is
        // back at 1 and the screenshot group at 0.
        Assert.Equal(1, scene.menu.screenshotGroup.alpha);

        Engine.Frame();
        Assert.Equal(new[] { 1f, 0f }, new[] { scene.menu.gameOverGroup.alpha, scene.menu.screenshotGroup.alpha });
        // Exactly one PNG is in the test folder, starting with the PNG signature bytes 0x89 P N G.
        string screenshot = Directory.GetFiles(folder, "*.png").Single();
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(screenshot).Take(4));
        Assert.Contains("Analytics clickToShareScreenshot", log.ToString());
        // The stub's startActivity log line: the intent's action and type, then the file URI put
        // as its stream extra.
        Assert.Contains("startActivity android.intent.action.SEND type image/jpeg extras android.intent.extra.STREAM=android.net.Uri(file://" + screenshot + ")", log.ToString());
    }

    [Fact]
    public void SoundToggleMutesAndUnmutesEffectsAndMusicByVolume() {
        Sound_player sound = scene.soundPlayer;
        // Effects off silences the effects and jackpot sources but leaves music at 1; music off
        // with effects on gives the reverse.
        scene.soundOutput.UpdateSoundEffectPlayback(false);
        Assert.Equal(new[] { 1f, 0f, 0f }, new[] { sound.musicSource.volume, sound.effectsSource.volume, sound.jackpotSource.volume });
        scene.soundOutput.UpdateMusicPlayback(false);
        scene.soundOutput.UpdateSoundEffectPlayback(true);
        Assert.Equal(new[] { 0f, 1f, 1f }, new[] { sound.musicSource.volume, sound.effectsSource.volume, sound.jackpotSource.volume });
        // Music on restores its volume to 1.
        scene.soundOutput.UpdateMusicPlayback(true);
        Assert.Equal(1, sound.musicSource.volume);
    }
}
