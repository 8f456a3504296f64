/*
 * Drives the built gameplay scene from standard input, one command per line, until the input ends
 * or SceneManager.loadedScene is set. Button words run the menu or sound method mapped to them,
 * wait runs frames, and tap queues a touch. Each accepted command is followed by one more frame
 * and a printout of the HUD, the menu texts that are not empty, the three volumes and each bar,
 * coin or hourglass on screen. An unknown command is reported and changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the gameplay scene, then reads one command a line and does what Unity would do with it
/// (frames, a tap, a button press), printing what the screen shows after each.
/// </summary>
public static class Program {

    public static void Main() {
        Gameplay_scene scene = Gameplay_scene.Build();
        Gameplay_menu_control menu = scene.menu;
        Dictionary<string, Action> buttons = new Dictionary<string, Action>() {
            { "pause", menu.ShowPauseMenu },
            { "resume", menu.HidePauseMenu },
            { "menu", menu.BackToMenu },
            { "continue", menu.ContinueToMenuFromGameOver },
            { "next", menu.NextButton },
            { "rate", menu.ClickToRate },
            { "share", menu.ShareButton },
            { "effects on", () => scene.soundOutput.UpdateSoundEffectPlayback(true) },
            { "effects off", () => scene.soundOutput.UpdateSoundEffectPlayback(false) },
            { "music on", () => scene.soundOutput.UpdateMusicPlayback(true) },
            { "music off", () => scene.soundOutput.UpdateMusicPlayback(false) }
        };
        Console.WriteLine("Commands: wait S, tap X Y, pause, resume, menu, continue, next, rate, share, effects on|off, music on|off");

        string line;
        while ((SceneManager.loadedScene == null) && ((line = Console.ReadLine()) != null)) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Every word is parsed, so "tap 540 960" gives NaN, 540, 960; a word that is not a
            // number becomes NaN. The invariant culture makes "0.5" parse the same on any machine.
            float[] numbers = Array.ConvertAll(words, word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : float.NaN);
            // Rejoining with single spaces lets "music   on" still match "music on", since empty
            // entries were dropped.
            if (buttons.TryGetValue(string.Join(' ', words), out Action press)) {
                press();
            } else if ((words.Length == 2) && (words[0] == "wait") && (numbers[1] >= 0)) {
                // Run rounds to whole frames and the frame below adds one, so "wait 1" runs 60 + 1
                // = 61 frames of 1/60 s.
                Engine.Run(numbers[1]);
            } else if ((words.Length == 3) && (words[0] == "tap") && !float.IsNaN(numbers[1] + numbers[2])) {
                // The touch is only read in the next frame's BeginFrame, which the frame below
                // supplies.
                Input.Tap(numbers[1], numbers[2]);
            } else {
                Console.WriteLine("Unknown command: " + line);
                continue;
            }
            Engine.Frame();
            PrintStatus(scene);
        }
    }

    private static void PrintStatus(Gameplay_scene scene) {
        Main_game game = scene.mainGame;
        Gameplay_menu_control menu = scene.menu;
        Console.WriteLine("money " + game.moneyText.text + " | bars " + game.freddoCountText.text + " | time " + game.timeText.text
            + (game.gamePaused ? " | paused" : "") + (game.gameOver ? " | game over" : ""));
        foreach (Text text in new Text[] { menu.causeText, menu.totalAmountText, menu.highscoreAmountText, menu.hiScoreText }) {
            if (text.text != "") {
                Console.WriteLine(text.gameObject.name + ": " + text.text);
            }
        }
        if (menu.highscoreText.played.Count > 0) {
            Console.WriteLine("New high score!");
        }
        Console.WriteLine("volume music " + scene.soundPlayer.musicSource.volume + " | effects " + scene.soundPlayer.effectsSource.volume + ", " + scene.soundPlayer.jackpotSource.volume);
        foreach (GameObject obj in Engine.SceneObjects()) {
            Vector3 pixel = scene.mainCamera.WorldToScreenPoint(obj.transform.position);
            // With orthographic size 8 over 1920 pixels, one unit is 120 pixels, so the origin is
            // at 540, 960 and a bar spawned at y = -10 sits at pixel y -240, off screen.
            bool onScreen = (pixel.x >= 0) && (pixel.x < Screen.width) && (pixel.y >= 0) && (pixel.y < Screen.height);
            if (onScreen && ((obj.tag == "Freddo") || (obj.tag == "Coin") || (obj.tag == "Hourglass"))) {
                // Hourglasses carry no text of their own, so their fixed bonus is printed instead.
                string price = (obj.tag == "Coin") ? obj.GetComponent<Coin_script>().coinTextValue : (obj.tag == "Freddo") ? obj.GetComponentInChildren<TextMesh>().text : "+10s";
                Console.WriteLine(obj.tag + " " + price + " at " + Math.Round(pixel.x) + " " + Math.Round(pixel.y));
            }
        }
    }
}
