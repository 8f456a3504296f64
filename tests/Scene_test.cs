/*
 * Builds the gameplay scene in isolation for each test, with its save data in a fresh temp folder,
 * Random seeded with 7 and Console output captured in log. Dispose restores the console and
 * deletes that folder. The helpers advance the engine frame by frame, find tagged objects, tap
 * them, reach private Main_game fields through reflection and read or write save_data.txt. Tests
 * run one at a time because Console output and the data path are set process-wide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's gameplay scene with a seeded Random, its save data in a folder of
/// its own and the log captured.
/// </summary>
public class Scene_test : IDisposable {

    protected Gameplay_scene scene;
    protected StringWriter log = new StringWriter();
    protected string folder = Directory.CreateTempSubdirectory().FullName;
    private TextWriter output = Console.Out;

    public Scene_test() {
        Application.persistentDataPath = folder;
        UnityEngine.Random.InitState(7);
        Console.SetOut(log);
        // Built last so that the scene sees the data path, the seed and the log redirection.
        scene = Gameplay_scene.Build();
    }

    public void Dispose() {
        Console.SetOut(output);
        Directory.Delete(folder, true);
    }

    /// <summary>Past the intro text: the round is playing.</summary>
    protected void StartRound() {
        Engine.Run(2.7f);
    }

    protected string Hud() {
        return scene.mainGame.moneyText.text + " " + scene.mainGame.freddoCountText.text + " " + scene.mainGame.timeText.text;
    }

    protected List<GameObject> OnScreen(string tag) {
        // Counts as on screen when within 7 world units of y = 0; x is not checked.
        return Engine.SceneObjects().Where(obj => (obj.tag == tag) && (Math.Abs(obj.transform.position.y) < 7)).ToList();
    }

    protected GameObject WaitFor(string tag, float seconds = 10) {
        // Checks before each frame, so an object already present returns with no frame run;
        // otherwise the search gives up after seconds / frameTime frames.
        for (float waited = 0; waited < seconds; waited += Engine.frameTime) {
            List<GameObject> found = OnScreen(tag);
            if (found.Count > 0) {
                return found[0];
            }
            Engine.Frame();
        }
        throw new Exception("no " + tag + " on screen");
    }

    /// <summary>Taps where the object will be after this frame's physics.</summary>
    protected void Tap(GameObject obj) {
        // Leads the tap by velocity times 0.01: an object at (0, 3) moving at (0, -5) is tapped at
        // (0, 2.95).
        Vector3 pixel = scene.mainCamera.WorldToScreenPoint((Vector2)obj.transform.position + obj.GetComponent<Rigidbody2D>().velocity * 0.01f);
        Input.Tap(pixel.x, pixel.y);
        Engine.Frame();
    }

    protected void RunUntilGameOver() {
        // Has no frame limit; it returns only once gameOver is set.
        while (!scene.mainGame.gameOver) {
            Engine.Frame();
        }
    }

    protected object Field(string name) {
        return typeof(Main_game).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.mainGame);
    }

    protected void SetField(string name, object value) {
        typeof(Main_game).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(scene.mainGame, value);
    }

    protected string[] SaveFile() {
        return File.ReadAllLines(Path.Combine(folder, "save_data.txt"));
    }

    protected void WriteSaveFile(int highScore, int gamesPlayed, bool soundEffects) {
        File.WriteAllLines(Path.Combine(folder, "save_data.txt"), new[] { "highScore=" + highScore, "gamesPlayed=" + gamesPlayed, "totalScore=9", "soundEffectsEnabled=" + soundEffects, "musicEnabled=True" });
    }

    protected List<string> Sounds() {
        return scene.soundPlayer.effectsSource.played;
    }
}
