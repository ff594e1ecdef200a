/*
 * Runs one gameplay scene. On wake it stores itself in the static gsh field, sets shadows and dust
 * by device memory, starts the music and activates the saved level's object. It then shows a
 * two-second loading screen, followed by the objective dialog or, for a tutorial, the tutorial
 * object. The level's LevelModel and other scripts call back through gsh to set the weather,
 * update the kill counter and report that the level ended. Pause, notice, fail and complete each
 * hide the gameplay canvases. levelCompleteFailEvent lets only the first fail or complete call
 * take effect, and displayAdsOnce allows one end-of-level ad per scene load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Gameplay_Script_Handler : MonoBehaviour
{
	[Header("Variables")]
	public int selectedLevel;
	[HideInInspector]
	public bool levelCompleteFailEvent, displayAdsOnce;

	[Header("Game Screens")]
	public GameObject loadingScreenObject;
	public GameObject pause_dailoug, level_fail, level_complete, rate_us_dialoug, MainCanvas, NoticeDialog, objective_dailoug;
	/// <summary>
	/// Toggled together by ShowGPButtons and HideGPButtons; every dialog hides them.
	/// </summary>
	public GameObject[] gameplayCanvases;

	[Header("Text Components")]
	public Text failureReasonText;
	public Text CompleteDialogueCashText, CompleteDialogueGoldText, CompleteDialogueExpText, TargetsKilled, NoticeDialogText, objectiveTextGP;
	public Text firstObjectiveStarText, secondObjectiveStarText, thirdObjectiveStarText, objectiveArrowText, objectiveEnemyText, hintText;

	[Header("Levels")]
	public GameObject[] totalLevels;
	public GameObject tutorialGameObject;

	[Header("Player")]
	public FPSPlayer player;
	public WeaponBehavior currentWeapon;
	public GameObject MainFPS;

	[Header("Cutscene Related Settings")]
	public GameObject CutSceneStuff;
	public GameObject SkipButton;

	[Header("Optimization Settings")]
	public GameObject[] dustParticles;
	public Light dayLight, nightLight;

	[Header("Weather Settings")]
	public Color dayColor, nightColor;
	public Material daySkybox, nightSkybox;
	public Color NightFogColor;
	public float NightFogIntensity;

	[Header("Misc.")]
	public GameObject runObject;
	public GameObject joystickObject, fireButton, mainGate, unlimitedArrowsLevelFail, unlockEverythingCompleted;
	public Text timerText;

	[Header("Ambiance")]
	public AudioClip daySound;
	public AudioClip nightSound;
	public AudioSource ambianceSource;

	[Header("Hints")]
	public string[] gameHints;
	/// <summary>
	/// Static, so the hint rotation carries across scene reloads. Starting at -1 makes the first
	/// hint index 0.
	/// </summary>
	private static int hintIndex = -1;

	/// <summary>
	/// Set before the level object is activated. As a result, the level's LevelModel.Awake and
	/// LevelDesigner.OnEnable, which run during that activation, can already read it.
	/// </summary>
	public static Gameplay_Script_Handler gsh;
	/// <summary>
	/// Static completion counter that survives reloads. On even counts the level-complete path
	/// shows unlockEverythingCompleted instead of the normal complete dialog.
	/// </summary>
	public static int completeCount = 0;

	[HideInInspector]
	public bool allowMouseInput = true;

	private void Awake()
	{
		gsh = this;
		PlayerPrefs.SetInt("Coming_From_OtherScene", 1);
		// systemMemorySize is reported in megabytes, so devices with more than 2600 MB get soft
		// shadows and dust particles.
		if (SystemInfo.systemMemorySize > 2600)
		{
			dayLight.shadows = LightShadows.Soft;
			for (int i = 0; i < dustParticles.Length; i++) { dustParticles[i].SetActive(true); }
		}
		else
		{
			dayLight.shadows = LightShadows.None;
			for (int i = 0; i < dustParticles.Length; i++) { dustParticles[i].SetActive(false); }
		}

		if (SoundManager.instance != null)
		{
			SoundManager.instance.set_AudioListinerMusic(0.4f, Constants.GetMusicStatus() == 0);
			SoundManager.instance.playMusic_Sound(SoundManager.instance.GP);
		}
		selectedLevel = Constants.GetCurrentLevelSelected();

		CustomAnalytics.logLevelStarted("Chapter " + ((selectedLevel / 6) + 1), "Level", "" + selectedLevel);
		Time.timeScale = 1;

		// Activating the level runs its LevelModel.Awake immediately, so LevelModel.instance is
		// available for the objective text below.
		if (selectedLevel < totalLevels.Length)
			totalLevels[selectedLevel].SetActive(true);

		StartCoroutine(loadScreenDisplay());

		ShowGPButtons();

		// Tutorial levels show no objective line.
		objectiveTextGP.text = LevelModel.instance.isTutorialLevel ? string.Empty : Constants.GetLevelObjectiveMain(selectedLevel);
	}

	/// <summary>
	/// Called by LevelModel.Awake. Fog is enabled only at night, but its colour and density are
	/// always loaded from the night values, so they matter only when fog is on.
	/// </summary>
	public void SetWeather(bool day = true)
	{
		RenderSettings.skybox = day ? daySkybox : nightSkybox;
		RenderSettings.ambientLight = day ? dayColor : nightColor;
		dayLight.gameObject.SetActive(day);
		nightLight.gameObject.SetActive(!day);
		dayLight.enabled = day;

		RenderSettings.fog = !day;
		RenderSettings.fogColor = NightFogColor;
		RenderSettings.fogDensity = NightFogIntensity;

		ambianceSource.clip = day ? daySound : nightSound;
		ambianceSource.loop = true;
		// The ambient loop follows the music setting; a value of 0 mutes it.
		ambianceSource.mute = Constants.GetMusicStatus() == 0;
		ambianceSource.Play();
	}

	/// <summary>
	/// The wait uses scaled time. On non-tutorial levels the canvases stay hidden until the
	/// objective dialog's OK calls Ok_dailoug_pressed.
	/// </summary>
	IEnumerator loadScreenDisplay()
	{
		loadingScreenObject.SetActive(true);
		HideGPButtons();
		yield return new WaitForSeconds(2);
		loadingScreenObject.SetActive(false);

		if (!LevelModel.instance.isTutorialLevel)
		{
			initializeObjective_Text();
		}
		else
		{
			tutorialGameObject.SetActive(true);
			ShowGPButtons();
		}
	}

	public void initializeObjective_Text()
	{
		objective_text(Constants.GetLevelObjectiveMain(selectedLevel));
		objective_dailoug.SetActive(true);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !levelCompleteFailEvent)
		{
			PauseGP();
		}
	}

	public void HideGPButtons()
	{
		for (int i = 0; i < gameplayCanvases.Length; i++)
		{
			gameplayCanvases[i].SetActive(false);
		}
	}

	public void ShowGPButtons()
	{
		for (int i = 0; i < gameplayCanvases.Length; i++)
		{
			gameplayCanvases[i].SetActive(true);
		}
	}

	/// <summary>
	/// Clears the text, waits half a second, then appends one upper-cased character per wait of one
	/// frame's deltaTime. The typing sound call is made with false before the loop and true after
	/// it.
	/// </summary>
	IEnumerator TypeWriter(Text textComponent, string textToWrite)
	{
		int index = 0;
		char[] textInChar = textToWrite.ToUpper().ToCharArray();
		textComponent.text = string.Empty;
		yield return new WaitForSeconds(.5f);
		if (SoundManager.instance != null)
		{
			SoundManager.instance.TypingSound(false);
		}
		while (index < textInChar.Length)
		{
			textComponent.text += textInChar[index];
			index++;
			yield return new WaitForSeconds(Time.deltaTime);
		}
		if (SoundManager.instance != null)
		{
			SoundManager.instance.TypingSound(true);
		}
	}

	void objective_text(string temp)
	{
		// The dialog's text component is located by hierarchy: the second child of its third
		// child. Reordering those children breaks this lookup.
		StartCoroutine(TypeWriter(objective_dailoug.transform.GetChild(2).GetChild(1).GetComponent<Text>(), temp));

		hintText.text = "HINT: " + LevelModel.instance.hintText.ToUpper();
		hintText.gameObject.SetActive(LevelModel.instance.isHint);

		// The three star lines come from Objective indexes 0, 1 and 2.
		firstObjectiveStarText.text = Objective.instance.GetObjectiveString(0);
		secondObjectiveStarText.text = Objective.instance.GetObjectiveString(1);
		thirdObjectiveStarText.text = Objective.instance.GetObjectiveString(2);
		objectiveArrowText.text = LevelModel.instance.ammoCount.ToString();
		objectiveEnemyText.text = LevelModel.instance.TotalNoEnemies.ToString();
	}

	/// <summary>
	/// Starts play after the objective dialog. It clears invulnerable and blockState, activates the
	/// enemy root and then re-sets invulnerable when unlimited health is saved as 1. That order
	/// lets the setting override the reset. The canvases return after 0.5 s.
	/// </summary>
	public void Ok_dailoug_pressed()
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.buttonClickSound();
		}
		objective_dailoug.SetActive(false);
		StartCoroutine(disable_game_play_buttons_on_start(.5f));

		LevelModel.instance.player.invulnerable = false;
		LevelModel.instance.player.blockState = false;

		LevelModel.instance.Enemies.SetActive(true);
		if (Constants.GetUnlimitedHealth() == 1)
		{
			LevelModel.instance.player.invulnerable = true;
		}

		LevelModel.instance.isUnlimitedArrow = Constants.GetUnlimitedArrows() == 1;

		if (LevelModel.instance.isDelayedHunt)
		{
			StartCoroutine(DelayedHunt());
		}

		if (LevelModel.instance.isTutorialLevel)
		{
			LevelModel.instance.enemyEnabler.EnableNextEnemy();
		}
	}

	/// <summary>
	/// After 2 scaled seconds, enables the enemy root's TimeScript if one is present and sets
	/// huntPlayer on every AI in LevelModel.enemies.
	/// </summary>
	IEnumerator DelayedHunt()
	{
		yield return new WaitForSeconds(2);
		if (LevelModel.instance.Enemies.GetComponent<TimeScript>())
			LevelModel.instance.Enemies.GetComponent<TimeScript>().enabled = true;

		for (int i = 0; i < LevelModel.instance.enemies.Length; i++)
		{
			LevelModel.instance.enemies[i].huntPlayer = true;
		}
	}

	IEnumerator disable_game_play_buttons_on_start(float disable_time)
	{
		yield return new WaitForSeconds(disable_time);
		ShowGPButtons();
	}

	/// <summary>
	/// Works like a pause but freezes time at once with no delay. It shows the notice text on top
	/// of the pause dialog and loads store group 2. LevelModel opens it when arrows run out.
	/// </summary>
	public void OpenNoticeDialog(string textToDisplay)
	{
		HideGPButtons();

		AI[] enemies = LevelModel.instance.Enemies.GetComponentsInChildren<AI>();
		for (int i = 0; i < enemies.Length; i++)
		{
			enemies[i].enabled = false;
		}

		allowMouseInput = false;

		LevelModel.instance.player.GetComponent<FPSPlayer>().enabled = false;
		LevelModel.instance.player.paused = true;
		// At this tiny scale, scaled waits barely advance. Code that must keep running while
		// frozen therefore waits in real time.
		Time.timeScale = 0.0000001f;

		pause_dailoug.SetActive(true);
		NoticeDialogText.text = textToDisplay;
		NoticeDialog.SetActive(true);

		Store.instance.LoadInAppGroup(2);
	}

	/// <summary>
	/// Enemy AI and FPSPlayer stop at once, while world time keeps running for the half-second
	/// before the delayed freeze.
	/// </summary>
	public void PauseGP()
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.buttonClickSound();
			SoundManager.instance.GPStopMusic();
		}

		allowMouseInput = false;
		HideGPButtons();

		AI[] enemies = LevelModel.instance.Enemies.GetComponentsInChildren<AI>();
		for (int i = 0; i < enemies.Length; i++)
		{
			enemies[i].enabled = false;
		}

		LevelModel.instance.player.GetComponent<FPSPlayer>().enabled = false;

		// timeScale drops only after half a second, then the pause ad is shown; ResumeGP stops it.
		pauseTimeScaler = delayedTimeScaler_Pause();
		StartCoroutine(pauseTimeScaler);

		LevelModel.instance.player.paused = true;
		pause_dailoug.SetActive(true);
	}

	/// <summary>
	/// Holds the running delayed-pause coroutine so ResumeGP can stop it.
	/// </summary>
	IEnumerator pauseTimeScaler;

	IEnumerator delayedTimeScaler_Pause()
	{
		yield return new WaitForSeconds(.5f);
		Time.timeScale = 0.0000001f;
		Debug.Log("Interstitial Call Sent Now Show Ad = Pause Interstitial");
		ConsoliGSSUtills.showAd(3);
	}

	/// <summary>
	/// Reverses a pause or notice. It also sets spawned on every AI it re-enables and restores time
	/// scale 1.
	/// </summary>
	public void ResumeGP()
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.buttonClickSound();
			SoundManager.instance.gp_Sound_Resume();
		}
		// If resume comes within half a second of pause, stopping the coroutine keeps it from
		// freezing time and showing the pause ad after play has resumed.
		if (pauseTimeScaler != null)
			StopCoroutine(pauseTimeScaler);
		Time.timeScale = 1;

		AI[] enemies = LevelModel.instance.Enemies.GetComponentsInChildren<AI>();
		for (int i = 0; i < enemies.Length; i++)
		{
			enemies[i].spawned = true;
			enemies[i].enabled = true;
		}

		LevelModel.instance.player.GetComponent<FPSPlayer>().enabled = true;
		pause_dailoug.SetActive(false);
		LevelModel.instance.player.paused = false;

		ShowGPButtons();
		StartCoroutine(AllowMouseInputAfter(0.5f));
	}

	/// <summary>
	/// Uses a real-time wait so the delay does not depend on the current time scale.
	/// </summary>
	IEnumerator AllowMouseInputAfter(float duration)
	{
		yield return new WaitForSecondsRealtime(duration);
		allowMouseInput = true;
	}

	/// <summary>
	/// A restart costs 2 power. With 5 power, 3 is saved and the current scene reloads. With 1
	/// power, a flag is saved and the scene one build index earlier loads instead.
	/// </summary>
	void PowerManager()
	{
		if (TimeManagement.instance.currentUserPower >= 2)
		{
			TimeManagement.instance.currentUserPower -= 2;
			Constants.SetUserPower(TimeManagement.instance.currentUserPower);
			loadingScreenObject.SetActive(true);
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}
		else
		{
			Constants.SetGoToPowerDialog(1);
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
		}
	}

	public void restart_game_play()
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.buttonClickSound();
		}
		Time.timeScale = 1;
		PowerManager();
	}

	public void home()
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.buttonClickSound();
		}
		loadingScreenObject.SetActive(true);
		Time.timeScale = 1;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
	}

	public void rateUSButton()
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.buttonClickSound();
		}
		CustomAnalytics.logDesignEvent("User Rated from Gameplay");
		ConsoliGSSUtills.openRateApp();
	}

	public void not_now_rate()
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.buttonClickSound();
		}
		rate_us_dialoug.SetActive(false);
		level_complete.SetActive(true);
	}

	public void never_rate()
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.buttonClickSound();
		}
		Constants.SetShowRateDialog(0);
		rate_us_dialoug.SetActive(false);
		level_complete.SetActive(true);
	}

	/// <summary>
	/// Cycles through gameHints in order; with three hints the sequence is 0, 1, 2, 0. The array
	/// needs at least one entry, because the modulo by Length divides by zero when it is empty.
	/// </summary>
	string HintGenerator()
	{
		hintIndex = (hintIndex + 1) % gameHints.Length;
		return gameHints[hintIndex];
	}

	/// <summary>
	/// isReason true shows the timeout message; otherwise the next rotating hint is shown. The
	/// unlimited-arrows offer appears when the current weapon has fewer than 1 arrow.
	/// </summary>
	public void level_fail_dailoug(bool isReason = false)
	{
		if (!levelCompleteFailEvent)
		{
			CustomAnalytics.logLevelFailed("Chapter " + ((selectedLevel / 6) + 1), "Level", "" + selectedLevel + "");

			levelCompleteFailEvent = true;
			unlimitedArrowsLevelFail.SetActive(LevelModel.instance.currentWeapon.ammo < 1);
			failureReasonText.text = isReason ? "YOU RAN OUT OF TIME!" : HintGenerator();
			failureReasonText.gameObject.SetActive(true);

			if (LevelModel.instance.timerScript != null)
			{
				if (SoundManager.instance != null)
				{
					SoundManager.instance.beepSound(true);
				}
				LevelModel.instance.timerScript.Stop = true;
			}
			if (SoundManager.instance != null)
			{
				SoundManager.instance.GPStopMusic();
				SoundManager.instance.levelFail_Or_CompleteSound(SoundManager.instance.levelFail);
			}

			HideGPButtons();
			Handheld.Vibrate();
			level_fail.SetActive(true);
			// Deactivating the level object stops its scripts and scene content behind the fail
			// dialog.
			LevelModel.instance.gameObject.SetActive(false);
			showAds();
		}
	}

	/// <summary>
	/// On the first completion, completeCount becomes 1 (odd). That path records the objectives,
	/// shows the complete dialog, hides MainCanvas, shows the rate dialog only on rating levels
	/// whose rate setting is 1, and deactivates the level. On the second completion the count is 2
	/// (even), and only the unlock panel is shown.
	/// </summary>
	public void level_complete_dailoug()
	{
		if (!levelCompleteFailEvent)
		{
			levelCompleteFailEvent = true;
			// Completion can arrive while time is scaled down, so normal speed is restored first.
			Time.timeScale = 1;

			CustomAnalytics.logLevelCompleted("Chapter " + ((selectedLevel / 6) + 1), "Level", "" + selectedLevel + "");
			if (LevelModel.instance.timerScript != null)
			{
				if (SoundManager.instance != null)
				{
					SoundManager.instance.beepSound(true);
				}
				LevelModel.instance.timerScript.Stop = true;
			}
			HideGPButtons();

			completeCount++;
			if (completeCount % 2 == 0)
			{
				unlockEverythingCompleted.SetActive(true);
			}
			else
			{
				Objective.instance.OnLevelComplete();
				level_complete.SetActive(true);
				MainCanvas.SetActive(false);
				if (LevelModel.instance.isRatingLevel && Constants.GetShowRateDialog() == 1)
				{
					rate_us_dialoug.SetActive(true);
				}
				else
				{
					rate_us_dialoug.SetActive(false);
				}
				LevelModel.instance.gameObject.SetActive(false);
			}
			showAds();
		}
	}

	public void next_button_pressed()
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.buttonClickSound();
			SoundManager.instance.Stop_levelFail_Or_CompleteSound();
		}
		Time.timeScale = 1;

		// On the last level the selection is left unchanged. For example, with 10 levels and
		// selectedLevel 9, the check 10 < 10 fails.
		if (selectedLevel + 1 < Constants.GetTotalLevels())
		{
			Constants.SetCurrentLevelSelected(selectedLevel + 1);
			Constants.SetGoToNextLevel(1);
		}

		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
	}

	void showAds()
	{
		if (!displayAdsOnce)
		{
			displayAdsOnce = true;
			Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
			ConsoliGSSUtills.showAd(2);
		}
	}

	public void UpdateTotalKills(int TotalNoEnemies, int RemainingNoEnemies)
	{
		// With 8 total enemies and 3 remaining, the counter reads "5 / 8".
		TargetsKilled.text = (TotalNoEnemies - RemainingNoEnemies).ToString() + " / " + TotalNoEnemies.ToString();
	}


	/// <summary>
	/// Each ragdolled character also counts as one kill through EnemiesKilled, so ragdolling the
	/// last enemies can end the level.
	/// </summary>
	public void EnableRagdolls(CharacterDamage[] allEnemies)
	{
		for (int i = 0; i < allEnemies.Length; i++)
		{
			allEnemies[i].ActivateRagdoll();
			LevelModel.instance.EnemiesKilled();
		}
	}

	public void AllEnemiesKilled()
	{
		StartCoroutine(LevelOver(true));
	}

	public void PlayerDied()
	{
		StartCoroutine(LevelOver(false));
	}

	/// <summary>
	/// Both outcomes wait 2 scaled seconds and then go through the guarded dialog methods, so a
	/// second end report is ignored.
	/// </summary>
	IEnumerator LevelOver(bool isComplete)
	{
		HideGPButtons();
		yield return new WaitForSeconds(2.0f);
		if (isComplete)
		{
			level_complete_dailoug();
		}
		else
		{
			level_fail_dailoug();
		}
	}
}
