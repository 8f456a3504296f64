using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the high score, the games played, the total score and the two sound settings in a small
/// file under Application.persistentDataPath. The file is read in Start, then dataLoaded is set,
/// and each change is saved at once.
/// </summary>
public class Save_data_controller : MonoBehaviour {

    public bool dataLoaded = false;

    private int highScore = 0;
    private int gamesPlayed = 0;
    private int totalScore = 0;
    // Sound is on by default.
    private bool soundEffectsEnabled = true;
    private bool musicEnabled = true;

    private void Start() {
        if (File.Exists(SavePath())) {
            // One "name=value" line each, as Save writes them.
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(SavePath())) {
                string[] pair = line.Split('=');
                values[pair[0]] = pair[1];
            }
            highScore = int.Parse(values["highScore"]);
            gamesPlayed = int.Parse(values["gamesPlayed"]);
            totalScore = int.Parse(values["totalScore"]);
            soundEffectsEnabled = bool.Parse(values["soundEffectsEnabled"]);
            musicEnabled = bool.Parse(values["musicEnabled"]);
        }
        dataLoaded = true;
    }

    private string SavePath() {
        return Path.Combine(Application.persistentDataPath, "save_data.txt");
    }

    private void Save() {
        File.WriteAllLines(SavePath(), new string[] {
            "highScore=" + highScore,
            "gamesPlayed=" + gamesPlayed,
            "totalScore=" + totalScore,
            "soundEffectsEnabled=" + soundEffectsEnabled,
            "musicEnabled=" + musicEnabled
        });
    }

    public bool GetSoundEffectsEnabled() {
        return soundEffectsEnabled;
    }

    public bool GetMusicEnabled() {
        return musicEnabled;
    }

    public int ReturnHighScore() {
        return highScore;
    }

    public int ReturnGamesPlayed() {
        return gamesPlayed;
    }

    /// <summary>
    /// Only a higher score replaces the one kept.
    /// </summary>
    public void UpdateHighScore(int score) {
        if (score > highScore) {
            highScore = score;
            Save();
        }
    }

    /// <summary>
    /// Adds a round's score to the running total of every round played.
    /// </summary>
    public void UpdateTotalScore(int score) {
        totalScore += score;
        Save();
    }

    public void IncreaseGamesPlayed() {
        gamesPlayed++;
        Save();
    }
}
