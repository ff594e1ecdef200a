/*
 * Holds one level's settings and enemy count and connects the level to the scene-wide player and
 * handler. Its Awake runs when the handler activates the level object. Awake copies the player,
 * camera rig and weapon from gsh, places the rig at playerPos, sets health and arrow capacity, and
 * applies the weather. EnemiesKilled counts each kill, updates the counter, enables the next enemy
 * and reports completion to the handler. HandleLastArrow slows time while a camera follows the
 * final arrow, then damages the enemy.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.Utility;

public class LevelModel : MonoBehaviour
{
	public Weather weather;
	public bool isTutorialLevel, isProgressiveLevel, isHint, isUnlimitedArrow, isHuntingLevel;
	[HideInInspector]
	public bool AttackedEnemy;
	public string hintText;

	[Header("Spawning Player for Current Level")]
	public GameObject playerPos;

	[HideInInspector]
	public FPSPlayer player;
	[HideInInspector]
	public WeaponBehavior currentWeapon;
	[HideInInspector]
	public GameObject MainFPS;

	public float playerHealth;

	[Header("Level Stuff and Details")]
	public GameObject Enemies;
	public int TotalNoEnemies;
	/// <summary>
	/// Overwritten with TotalNoEnemies in Start, so any inspector value is discarded.
	/// </summary>
	public int RemainingNoEnemies;
	public int ammoCount;
	public bool playerCanFire = true, playerCanRun = true, playerCanWalk = true;

	public EnemyEnabler enemyEnabler;
	public bool isDelayedHunt;
	public AI[] enemies;

	public bool isRatingLevel;
	public TimeScript timerScript;
	[HideInInspector]
	public int currentEnemyID;

	public static LevelModel instance;

	public enum Weather
	{
		Day,
		Night
	}

	/// <summary>
	/// Sets the Level Environment/Terrain/Mesh according to Weather Type
	/// Spawns the Player on Mark Position
	/// Updates Ammo Count and set active to MainFPS
	/// </summary>
	private void Awake()
	{
		instance = this;

		player = Gameplay_Script_Handler.gsh.player;
		MainFPS = Gameplay_Script_Handler.gsh.MainFPS;
		currentWeapon = Gameplay_Script_Handler.gsh.currentWeapon;

		player.hitPoints = playerHealth;
		player.maximumHitPoints = playerHealth;

		MainFPS.transform.position = playerPos.transform.position;
		MainFPS.transform.rotation = playerPos.transform.rotation;
		player.transform.position = playerPos.transform.position;

		if (currentWeapon != null)
		{
			// Purchased arrows are added once and then cleared. For example, 5 level arrows plus 3
			// bought gives maxAmmo 8, and the saved purchase count drops to 0 so later levels do
			// not get them again.
			currentWeapon.maxAmmo = ammoCount + Constants.GetInAppArrows();
		}

		Constants.SetInAppArrows(0);
		MainFPS.SetActive(true);

		switch (weather)
		{
			case Weather.Day:
				Gameplay_Script_Handler.gsh.SetWeather();
				break;

			case Weather.Night:
				Gameplay_Script_Handler.gsh.SetWeather(false);
				break;
		}
	}

	/// <summary>
	/// Updates RemainingNoEnemies and UpdateTargets
	/// Disables running and walking button
	/// </summary>
	private void Start()
	{
		RemainingNoEnemies = TotalNoEnemies;
		UpdateTargets();

		Gameplay_Script_Handler.gsh.fireButton.SetActive(playerCanFire);

		if (!isTutorialLevel)
		{
			Gameplay_Script_Handler.gsh.runObject.SetActive(playerCanRun);
			Gameplay_Script_Handler.gsh.joystickObject.SetActive(playerCanWalk);
		}
	}

	/// <summary>
	/// The checks are independent. With 4 enemies on a progressive level, the second kill leaves 2
	/// and triggers DestroyedDrones, and the fourth kill leaves 0 and reports completion.
	/// </summary>
	public void EnemiesKilled()
	{
		Objective.instance.enemiesKilled++;
		RemainingNoEnemies--;
		UpdateTargets();

		if (enemyEnabler)
		{
			enemyEnabler.EnableNextEnemy();
		}

		if (RemainingNoEnemies <= 0)
		{
			Gameplay_Script_Handler.gsh.AllEnemiesKilled();
		}

		if (isProgressiveLevel && RemainingNoEnemies == 2)
		{
			LevelDesigner.instance.DestroyedDrones();
		}

		if (isHuntingLevel && currentEnemyID == 0)
		{
			AI[] enemies = Enemies.transform.GetComponentsInChildren<AI>();
			for (int i = 0; i < enemies.Length; i++)
			{
				enemies[i].huntPlayer = true;
			}
		}
	}

	/// <summary>
	/// At 1 arrow or fewer while enemies remain, the notice dialog opens after 2 real seconds.
	/// </summary>
	public void CheckWeaponAmmo()
	{
		if (currentWeapon.ammo <= 1 && RemainingNoEnemies > 0)
		{
			StartCoroutine(WatchVideoOption());
		}
	}

	IEnumerator WatchVideoOption()
	{
		yield return new WaitForSecondsRealtime(2);
		Gameplay_Script_Handler.gsh.OpenNoticeDialog("You have 0 arrows left.\nWatch Video to get more arrows.");
	}

	public void UpdateTargets()
	{
		Gameplay_Script_Handler.gsh.UpdateTotalKills(TotalNoEnemies, RemainingNoEnemies);
	}

	/// <summary>
	/// Stops the timer and hides its panel. It cuts the player camera's far clip plane to 10 and
	/// points the arrow camera's follow script at the target enemy.
	/// </summary>
	public void HandleLastArrow(GameObject arrowCamera, GameObject enemyObj)
	{
		if (timerScript != null)
			timerScript.Stop = true;
		arrowCamera.GetComponent<SmoothFollow>().enabled = false;
		arrowCamera.SetActive(true);
		player.CameraControlComponent.GetComponent<Camera>().farClipPlane = 10;
		arrowCamera.GetComponent<SmoothFollow>().target = enemyObj.transform;

		if (timerScript != null)
			timerScript.TimerText.transform.parent.gameObject.SetActive(false);

		StartCoroutine(TimerScaler(arrowCamera, enemyObj));
	}

	/// <summary>
	/// Runs at 0.4 speed with fixedDeltaTime scaled to 0.008, so physics keeps its steps per game
	/// second. Real-time waits keep the sequence near 2.05 s despite the scaling. The camera is
	/// detached before 100 damage is applied, and then speed and fixed step return to 1 and 0.02.
	/// </summary>
	IEnumerator TimerScaler(GameObject arrowCamera, GameObject enemyObj)
	{
		Time.timeScale = 0.4f;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;

		yield return new WaitForSecondsRealtime(1.6f);
		arrowCamera.transform.parent = null;

		yield return new WaitForSecondsRealtime(0.1f);
		enemyObj.GetComponent<CharacterDamage>().ApplyDamage(100, transform.forward, player.CameraControlComponent.transform.position, arrowCamera.transform, true, false, null, 0f);

		yield return new WaitForSecondsRealtime(0.1f);
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		yield return new WaitForSecondsRealtime(0.25f);

		arrowCamera.GetComponent<SmoothFollow>().enabled = true;
	}
}
