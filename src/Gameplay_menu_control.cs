using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using Gamestrap;
using UnityEngine.Advertisements;

public class Gameplay_menu_control : MonoBehaviour
{
	//	references for all the GameObjects and other scripts

	public GameObject pausePanel;
	public Animation gameOverFade;
	public Animation gameOverPanel;
	public Animation ratePanel;
	public CanvasGroup rateGroup;
	public CanvasGroup gameOverGroup;
	public CanvasGroup screenshotGroup;
	public Animation topText;
	public Animation gameText;
	public Animation overText;
	public Text causeText;
	public Animation totalLabel;
	public Text totalAmountText;
	public Animation highscoreText;
	public Text highscoreAmountText;
	public Animation shareButton;
	public Animation nextButton;
	public Animation gameOverInnerPanel;
	public Text socialTotalText;
	public Text socialSpendText;
	public Animation pauseButton;
	public Text hiScoreText;
	public Main_game mainGameScript;
	public Save_data_controller saveDataScript;
	public Sound_player soundPlayerScript;
	public Play_Games_Link playGamesLinkScript;
	public Unity_analytics analyticsScript;
	public ToggleButtonIcon soundEffectsToggle;
	public ToggleButtonIcon musicToggle;

	int finalTotalScore;
	float finalTotalSpend;
	bool soundVolumesSet;
	byte [] savedScreenshot;
	bool isProcessingScreenshot;
	
	void Start ()
	{
	}
	
	void Update ()
	{
		// initialise toggle states for the menu once they've loaded from the save data - this is a
		// workaround for the fact that the sign in message interrupts initialisation otherwise
		if (saveDataScript.dataLoaded && !soundVolumesSet)
		{
			soundEffectsToggle.SetEnabled (saveDataScript.GetSoundEffectsEnabled ());
			musicToggle.SetEnabled (saveDataScript.GetMusicEnabled ());
			soundVolumesSet = true;

			// display the hi score text, or not, as the initial state requires
			if (saveDataScript.ReturnHighScore() != 0)
			{
				// A high score of 0 counts as none having been set, so the label stays hidden.
				hiScoreText.text = "Hi - " + saveDataScript.ReturnHighScore().ToString();
				hiScoreText.GetComponent<Animation>().Play ("Hi score fade in");
			}
		}
	}

	/// <summary>
	/// Launch the pause panel and stop the game from playing
	/// </summary>
	public void ShowPauseMenu()
	{
		pausePanel.GetComponent<Animator>().SetBool("Visible", true);
		mainGameScript.gamePaused = true;
		// Time.timeScale 0 stops physics and anything driven by scaled time until HidePauseMenu
		// sets it back.
		Time.timeScale = 0f;
	}

	/// <summary>
	/// Hide the pause menu and carry on playing
	/// </summary>
	public void HidePauseMenu()
	{
		pausePanel.GetComponent<Animator>().SetBool("Visible", false);
		mainGameScript.gamePaused = false;
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Return to the main menu screen when the menu button is pressed
	/// </summary>
	public void BackToMenu()
	{
		Application_control.Instance.LoadScene(ESceneNames.main_menu);
		// Time.timeScale carries over between scenes, so it is reset here or the menu would open
		// frozen if left from pause.
		Time.timeScale = 1f;
	}

	// speeds through advertisements on android
	public void NextButton ()
	{
		Application_control.Instance.LoadScene (ESceneNames.main_menu);
	}

	/// <summary>
	/// continues on to the menu - shows a few different advertisements on android
	/// </summary>
	public void ContinueToMenuFromGameOver ()
	{
		print ("continue");

		// work out the number of times played
		int gamesPlayed = saveDataScript.ReturnGamesPlayed ();
		// if first game, skip to main menu
		if (gamesPlayed <= 1)
		{
			Application_control.Instance.LoadScene (ESceneNames.main_menu);
		}
		// if second game, show achievements and rating screen
		else if (gamesPlayed == 2)
		{
			// Hides the game over group and stops it taking input so the rate panel underneath
			// gets the clicks.
			gameOverGroup.alpha = 0f;
			gameOverGroup.interactable = false;
			gameOverGroup.blocksRaycasts = false;
			rateGroup.interactable = true;
			rateGroup.blocksRaycasts = true;
			ratePanel.Play ("Game over main fade");
		}
		// if game before that, randomly choose between the main menu or an advert
		else if (gamesPlayed > 2)
		{
			// The integer overload excludes the upper bound, so this gives 0 or 1 with equal odds.
			int randomChooser = UnityEngine.Random.Range (0, 2);
			if (randomChooser == 0)
			{
				ShowOptions options = new ShowOptions();
				// The scene change happens in HandleResult after the ad closes.
				options.resultCallback = HandleResult;
				// Without this fallback the player would stay on the game over screen when no ad
				// is ready.
				if (Advertisement.IsReady())
					Advertisement.Show(options);
				else
					Application_control.Instance.LoadScene (ESceneNames.main_menu);
			}
			else
			{
				Application_control.Instance.LoadScene (ESceneNames.main_menu);
			}
		}
	}

	private void HandleResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}

		// load the main menu screen regardless of success or failure
		Gamestrap.Application_control.Instance.LoadScene (ESceneNames.main_menu);
	}
	
	// opens the review link
	public void ClickToRate ()
	{
		analyticsScript.ClickToRateAfterPlay ();
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.Jaltelio.FroggoFrenzy");
		Application_control.Instance.LoadScene (ESceneNames.main_menu);
	}
	
	// share button that loads a screenshot of the
	public void ShareButton ()
	{
		//		prepare the texts for the score, and become active for the screenshot
		
		socialTotalText.text = finalTotalScore.ToString ();
		// F2 always gives two decimals, so 12.5 is shown as "£12.50".
		socialSpendText.text = "£" + finalTotalSpend.ToString ("F2");
		gameOverGroup.alpha = 0f;
		screenshotGroup.alpha = 1f;
		
		//		run the routine to take screenshot and share
		analyticsScript.ClickToShareScreenshot ();
		StartCoroutine (TakeScreenshotAndShare ());
	}
	
	IEnumerator TakeScreenshotAndShare()
	{
		// wait until the end of the frame to make the screenshot happen
		yield return new WaitForEndOfFrame();

		// make a texture of the size of the screen
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		// use the texture to store the results of this screenshot
		screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();
		
		// save the screenshot to memory and activate the gameover screen
		savedScreenshot = screenTexture.EncodeToPNG();
		Destroy (screenTexture);
		// Swaps the groups back straight after the capture so the share layout only appears in the
		// saved image.
		gameOverGroup.alpha = 1f;
		screenshotGroup.alpha = 0f;
		// save it to the persistant data path
		string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes(destination, savedScreenshot);
		
		// if not in the editor, run this android stuff, else it'll break
		if (!Application.isEditor)
		{
			// based on the Intent class on Java
			AndroidJavaClass  intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

			// create a URI with the filepath to the saved screenshot
			AndroidJavaObject fileObject = new AndroidJavaClass ("android.net.Uri").CallStatic<AndroidJavaObject>("parse", "file://" + destination);

			// extra code for adding more info to the share prompt
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), fileObject);
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Check out my score on Memory Toaster, I highly doubt you can beat it");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "I'm pretty pro at toasting things");
			intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");

			// run an activity in the Unity Player with the intent object
			AndroidJavaClass  unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		}
	}

	/// <summary>
	/// GameOver routine that triggers when the game is concluded, and starts off all the transitions for ending the game
	/// </summary>
	/// <param name="totalScore">Total score</param>
	/// <param name="averagePrice">Average price</param>
	/// <param name="reason">Reason for losing</param>
	/// <param name="totalSpend">Total amount spend in game</param>
	public IEnumerator GameOver (int totalScore, float averagePrice, string reason, float totalSpend)
	{
		int previousScore = saveDataScript.ReturnHighScore ();
		// Compared against the stored value before UpdateHighScore runs further down, so
		// previousScore still holds the old best for the "HIGH - " line.
		bool highScore = totalScore > previousScore;

		// set these floats for the file sharing
		finalTotalScore = totalScore;
		finalTotalSpend = totalSpend;

		// save data needing to be updated
		saveDataScript.UpdateTotalScore (totalScore);
		// Must run before the player can press continue, because ContinueToMenuFromGameOver picks
		// its route from this count.
		saveDataScript.IncreaseGamesPlayed ();
		playGamesLinkScript.PostLeaderboardScore (totalScore);

		// complete the game analytic
		analyticsScript.CompleteGame (totalScore);
		
		// play the game over animation, as well as the sound associated
		gameOverFade.Play ("Game over fade");
		soundPlayerScript.Stop_music ();
		soundPlayerScript.Play_GameOver ();
		
		// WaitForSeconds follows scaled time, so this sequence stalls while Time.timeScale is 0;
		// it relies on play not being paused when the game ends.
		yield return new WaitForSeconds (1.5f);
		
		topText.Play ("Slide out top text");
		pauseButton.Play ("Game over pause slide");

		// hide the hi score text
		if (saveDataScript.ReturnHighScore() != 0)
		{
			// Same condition as in Update, so the fade out only plays when the label was shown.
			hiScoreText.GetComponent<Animation>().Play ("Hi score fade out");
		}

		// update and save the updated hi-score
		saveDataScript.UpdateHighScore (totalScore);

		yield return new WaitForSeconds (1f);
		
		gameOverPanel.Play ("Game over main fade");
		
		yield return new WaitForSeconds (.6f);
		
		gameText.Play ("Game over game slide");
		soundPlayerScript.Play_Woosh ();

		yield return new WaitForSeconds (.2f);

		overText.Play ("Game over over slide");
		soundPlayerScript.Play_Woosh ();

		yield return new WaitForSeconds (.4f);
		
		causeText.text = reason;
		causeText.GetComponent<Animation>().Play ("Game over cause fade");

		yield return new WaitForSeconds (.4f);
		
		totalLabel.Play ("Game over total label");
		soundPlayerScript.Play_Woosh ();

		yield return new WaitForSeconds (.2f);

		// play the anim here, but way the countTo is in a coroutine
		totalAmountText.GetComponent<Animation>().Play ("Game over total label");
		soundPlayerScript.Play_Woosh ();
		
		yield return new WaitForSeconds (.2f);

		// CountTo runs on its own coroutine with unscaled time, so the waits below keep going
		// while the number counts up.
		StartCoroutine (CountTo (totalAmountText, 0, totalScore));
		
		// Covers the 1.5 second count in CountTo plus a short pause before the high score line
		// appears.
		yield return new WaitForSeconds (2.2f);
		
		// if high score, animate that stuff, else just normal lines
		if (highScore)
		{
			highscoreText.Play ("Game over highscore");
			soundPlayerScript.Play_Crowd ();
			
			yield return new WaitForSeconds (.3f);
			
			highscoreText.Play ("Game over highscore float");
		}
		else
		{
			highscoreAmountText.text = "HIGH - " + previousScore;
			highscoreAmountText.GetComponent<Animation>().Play ("Game over total label");
			soundPlayerScript.Play_Woosh ();
		}
		
		yield return new WaitForSeconds (.5f);
		
		gameOverInnerPanel.Play ("Game over panel float");
		
		shareButton.Play ("Game over total label");
		soundPlayerScript.Play_Woosh ();
		
		yield return new WaitForSeconds (.4f);

		nextButton.Play ("Game over total label right");
		soundPlayerScript.Play_Woosh ();
	}
	
	/************************************
	 **** extra coroutines ****
	 ***********************************/
	
	/// <summary>
	/// Counts to the end amount for the total score at the end of the game
	/// </summary>
	/// <param name="textField">Text field that will have the numbers changing</param>
	/// <param name="start">Start amount</param>
	/// <param name="addition">End amount</param>
	IEnumerator CountTo (Text textField, int start, int addition)
	{
		float duration = 1.5f;
		// Start plus addition gives the final value; with (0, 250) the target is 250, and at timer
		// 0.75 of 1.5 the text shows 125.
		int target = start + addition;

		// Unscaled time keeps the count running even if Time.timeScale has been changed.
		for (float timer = 0; timer < duration; timer += Time.unscaledDeltaTime)
		{
			float progress = timer / duration;
			int score = (int) Mathf.Lerp (start, target, progress);

			string newScore = score.ToString ();
			// Dings only when the shown number changes, so a score of 0 makes no sound until the
			// final ding.
			if (newScore != textField.text)
			{
				soundPlayerScript.Play_ScoreIncreaseDing ();
			}
			textField.text = newScore;
			
			yield return null;
		}

		// start off the actual end of the score
		textField.text = target.ToString ();
		soundPlayerScript.Play_ScoreIncreaseDing ();
	}
}
