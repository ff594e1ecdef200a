/*
 * Tracks a level's objective results and the rewards that follow from them. OnEnable records the
 * start time, fills the pause-menu objective texts and the power bar, and subscribes
 * WatchVideoReward to the rewarded-video event; OnDisable removes that subscription. When the
 * level ends, ObjectDisabler calls OnLevelComplete. That method turns the elapsed time, shot
 * counters and player health into up to three stars through GetResult. It then pays the level
 * rewards, saves the best star count, unlocks the next level and checks the chapter star
 * threshold. Each WatchVideoTo method stores a RewardType before showing a video, and
 * WatchVideoReward reads it when the video finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class Objective : MonoBehaviour
{

    /// <summary>
    /// Gameplay code fills these counters during the level, and GetResult reads them for the
    /// Accuracy and Headshot objectives; OnEnable does not reset them.
    /// </summary>
    [HideInInspector]
    public int headshotCount = 0, bulletsFired = 0, enemiesKilled = 0;
    [HideInInspector]
    public FPSPlayer playerController;

    public GameObject bodyShot, headShot;

    /// <summary>
    /// OnEnable sets this to Time.time; OnLevelComplete overwrites it with the elapsed seconds,
    /// which the Time objective then compares.
    /// </summary>
    float timeLevelStarted;
    /// <summary>
    /// GetResult builds this count up, and it is saved only if it beats the stored best for the
    /// level.
    /// </summary>
    int earnedStarsCount = 0;

    /// <summary>
    /// Indexed by star number 0 to 2, matching the objective slots read from Constants for the
    /// selected level.
    /// </summary>
    public TextMesh[] objectiveStarsText;
    public Text[] objectiveStarsPausedText;

    [Header("Watch Video Buttons")]
    public GameObject watchVideoForDoubleCoins;
    public GameObject watchVideoToRevivePlayer;

    /// <summary>
    /// One star object per objective slot; GetResult shows or hides the one for each slot.
    /// </summary>
    public GameObject[] starsObjectLevelComplete;
    public Image userPowerFiller;

    /// <summary>
    /// Set in OnEnable, so Store can refresh the store buttons through it during gameplay.
    /// </summary>
    public static Objective instance;
    [HideInInspector]
    public int userPower = 0, maxUserPower = 0;

    [Header("Store Buttons")]
    public GameObject removeAdsButton;
    public GameObject unlockAllLevelsButton;
    public GameObject unlockEverythingButton;
    public GameObject unlimitedHealthButton;
    public GameObject unlimitedArrowsButton;


    void OnEnable()
    {
        instance = this;

        timeLevelStarted = Time.time;

        earnedStarsCount = 0;

        userPower = Constants.GetUserPower();
        maxUserPower = Constants.GetMaxUserPower();
        // The float cast matters: integer division would make 3 / 8 give 0 instead of 0.375.
        userPowerFiller.fillAmount = (float)userPower / maxUserPower;
        for (int i = 0; i < objectiveStarsPausedText.Length; i++)
        {

            // Each pause-menu line shows the objective of slot i for the selected level; for
            // example, an Accuracy goal of 80 reads "HIT ACCURACY ABOVE 80%".
            objectiveStarsPausedText[i].text = TranslateObjectiveCategory(Constants.GetLevelObjectiveNumberAmount(Gameplay_Script_Handler.gsh.selectedLevel, i), (ObjectiveCategory)Constants.GetLevelObjectiveNumberType
            (Gameplay_Script_Handler.gsh.selectedLevel, i));
        }
        // Paired with the removal in OnDisable, so re-enabling the component does not attach the
        // handler twice and grant a reward twice.
        ConsoliAds.onRewardedVideoAdShownEvent += WatchVideoReward;

        ManageStoreButtons();
    }

    /// <summary>
    /// Shows each purchase button only while its item is still missing. The unlock-levels button
    /// stays visible until the unlocked count equals the total, and the others until their stored
    /// flag is nonzero.
    /// </summary>
    public void ManageStoreButtons()
    {
        removeAdsButton.SetActive(!ConsoliGSSUtills.areAdsRemoved());
        unlockAllLevelsButton.SetActive(Constants.GetUnlockedLevels() != Constants.GetTotalLevels());
        unlockEverythingButton.SetActive(Constants.GetUnlockEverything() == 0);
        unlimitedArrowsButton.SetActive(Constants.GetUnlimitedArrows() == 0);
        unlimitedHealthButton.SetActive(Constants.GetUnlimitedHealth() == 0);
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdShownEvent -= WatchVideoReward;
    }

    public void EnableEnemyShotEffect(int index)
    {
        StartCoroutine(ShotEffect(headShot));
    }
    IEnumerator ShotEffect(GameObject obj)
    {
        obj.SetActive(true);
        // The wait uses real time, so the effect hides after one second even when Time.timeScale
        // is 0.
        yield return new WaitForSecondsRealtime(1f);
        obj.SetActive(false);
    }
    public string GetObjectiveString(int starNumber)
    {
        return (TranslateObjectiveCategory(Constants.GetLevelObjectiveNumberAmount(Gameplay_Script_Handler.gsh.selectedLevel,
                                        starNumber), (ObjectiveCategory)Constants.GetLevelObjectiveNumberType(Gameplay_Script_Handler.gsh.selectedLevel, starNumber)));
    }
    #region Level Complete_Check

    public void OnLevelComplete()
    {

        playerController = LevelModel.instance.player;
        // This must run before the loop below, because from here on the field holds elapsed
        // seconds, which the Time objective compares against its required amount.
        timeLevelStarted = Time.time - timeLevelStarted;
        // Each level has three objective slots, and each GetResult call may add one to
        // earnedStarsCount.
        for (int i = 0; i < 3; i++)
            GetResult(i, Constants.GetLevelObjectiveNumberAmount(Gameplay_Script_Handler.gsh.selectedLevel, i), (ObjectiveCategory)Constants.GetLevelObjectiveNumberType(Gameplay_Script_Handler.gsh.selectedLevel, i));

        // The level card's experience value is fed in as user points, which may raise the user
        // level.
        AddUserPoints(Constants.GetLevelCardUserLevel(Gameplay_Script_Handler.gsh.selectedLevel));

        Constants.SetCoins(Constants.GetCoins() + Constants.GetLevelCardRewardCash(Gameplay_Script_Handler.gsh.selectedLevel));
        Constants.SetGold(Constants.GetGold() + Constants.GetLevelCardRewardGold(Gameplay_Script_Handler.gsh.selectedLevel));

        // Keeps the best result, so replaying a level with fewer stars never lowers the stored
        // count.
        if (Constants.GetLevelCardEarnedStars(Gameplay_Script_Handler.gsh.selectedLevel) < earnedStarsCount)
            Constants.SetLevelCardEarnedStars(Gameplay_Script_Handler.gsh.selectedLevel, earnedStarsCount);

        Gameplay_Script_Handler.gsh.CompleteDialogueCashText.text = Constants.GetCoins().ToString();
        Gameplay_Script_Handler.gsh.CompleteDialogueGoldText.text = Constants.GetGold().ToString();
        Gameplay_Script_Handler.gsh.CompleteDialogueExpText.text = Constants.GetLevelCardUserLevel(Gameplay_Script_Handler.gsh.selectedLevel).ToString();

        // Unlocks a level only when the finished one is the newest unlocked. With 5 unlocked,
        // finishing index 4 raises the count to 6, while replaying index 2 changes nothing.
        if (Gameplay_Script_Handler.gsh.selectedLevel == Constants.GetUnlockedLevels() - 1)
            Constants.SetUnlockedLevels(Constants.GetUnlockedLevels() + 1);

        if (Gameplay_Script_Handler.gsh.NoticeDialog.activeInHierarchy)
            CloseNoticeDialog();

        Handheld.Vibrate();

        if (SoundManager.instance != null)
        {
            SoundManager.instance.GPStopMusic();
            SoundManager.instance.levelFail_Or_CompleteSound(SoundManager.instance.levelComplete);
        }

        LevelModel.instance.MainFPS.SetActive(false);

        CheckNextChapter();
    }

    /// <summary>
    /// Each chapter holds six levels. Level 13 falls in chapter 2, so the stars of levels 12 to 17
    /// are summed and compared with the requirement of chapter 3. Once the requirement is met, the
    /// next chapter is marked ready, and the current time is saved as a DateTime binary string
    /// together with the chapter number and a timer flag.
    /// </summary>
    void CheckNextChapter()
    {
        int chapter = Gameplay_Script_Handler.gsh.selectedLevel / 6;
        int earnedStars = 0;

        for (int i = 0; i < 6; i++)
            earnedStars += Constants.GetLevelCardEarnedStars(chapter * 6 + i);

        if (earnedStars >= Constants.GetChapterRequiredStars(chapter + 1))
        {
            int nextChapter = Gameplay_Script_Handler.gsh.selectedLevel / 6 + 1;

            // The ready flag makes this block run once, so later completions with enough stars
            // leave the saved time unchanged.
            if (Constants.GetChapterReadyToUnlock(nextChapter) == 0)
            {
                Constants.SetChapterReadyToUnlock(nextChapter, 1);

                Constants.SetSavedReadyToUnlockTime(DateTime.Now.ToBinary().ToString());
                Constants.SetNextChapter(nextChapter);
                Constants.SetChapterTimerStart(1);
            }
        }
    }
    /// <summary>
    /// Adds points toward the next user level, using the threshold at array index level minus one.
    /// For example, with a threshold of 100 and progress of 80, adding 50 gives a difference of 20,
    /// the level rises by one and progress becomes 30. At most one level is gained per call.
    /// </summary>
    void AddUserPoints(int pointsToAdd)
    {
        int userLevelProgress = Constants.GetUserLevelProgress();
        int userLevel = Constants.GetUserLevel();
        if ((userLevelProgress + pointsToAdd) < Constants.USER_POINTS_PER_LEVEL_ARRAY[userLevel - 1])
        {
            Constants.SetUserLevelProgress(userLevelProgress + pointsToAdd);
        }
        else
        {
            int difference = Constants.USER_POINTS_PER_LEVEL_ARRAY[userLevel - 1] - userLevelProgress;
            Constants.SetUserLevel(userLevel + 1);
            Constants.SetUserLevelProgress(pointsToAdd - difference);
        }
    }
    #endregion

    #region Revive_Player

    /// <summary>
    /// Records which reward the next finished video should grant; WatchVideoReward reads it.
    /// </summary>
    public void WatchVideoToGetArrows()
    {
        rewardType = RewardType.MoreArrows;
        ConsoliGSSUtills.showRewardedVideo();
    }
    public void WatchVideoToDoubleCoins()
    {
        rewardType = RewardType.DoubleCoins;
        ConsoliGSSUtills.showRewardedVideo();
    }
    public void WatchVideoToRevivePlayer()
    {
        rewardType = RewardType.RevivePlayer;
        ConsoliGSSUtills.showRewardedVideo();
    }
    /// <summary>
    /// Restores health, hides the fail panel, reactivates the level and unpauses. The player stays
    /// invulnerable until DelayedEnemies clears the flag.
    /// </summary>
    public void RevivePlayer()
    {
        LevelModel.instance.player.invulnerable = true;
        LevelModel.instance.player.HealPlayer(LevelModel.instance.playerHealth, false);
        Gameplay_Script_Handler.gsh.level_fail.SetActive(false);
        LevelModel.instance.gameObject.SetActive(true);
        Time.timeScale = 1;
        Gameplay_Script_Handler.gsh.ShowGPButtons();

        Gameplay_Script_Handler.gsh.levelCompleteFailEvent = false;
        StartCoroutine(DelayedEnemies());
    }
    IEnumerator DelayedEnemies()
    {
        // A real-time wait, so the two-second grace period counts even while time is scaled.
        yield return new WaitForSecondsRealtime(2);
        LevelModel.instance.player.invulnerable = false;
    }
    #endregion

    #region Button_Manager

    public void CloseNoticeDialog()
    {
        Gameplay_Script_Handler.gsh.NoticeDialog.SetActive(false);
        Gameplay_Script_Handler.gsh.ResumeGP();
    }

    /// <summary>
    /// Runs when a level-complete button is pressed. It restores timeScale to 1 first, then hides
    /// the passed object, computes the results, shows the complete screen, and hides the main
    /// canvas and the level. The rate dialog appears only on a rating level when the stored flag is
    /// 1.
    /// </summary>
    public void ObjectDisabler(GameObject objectToDisable)
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        Time.timeScale = 1;

        objectToDisable.SetActive(false);
        OnLevelComplete();
        Gameplay_Script_Handler.gsh.level_complete.SetActive(true);
        Gameplay_Script_Handler.gsh.MainCanvas.SetActive(false);
        if (LevelModel.instance.isRatingLevel && Constants.GetShowRateDialog() == 1)
            Gameplay_Script_Handler.gsh.rate_us_dialoug.SetActive(true);
        else
            Gameplay_Script_Handler.gsh.rate_us_dialoug.SetActive(false);

        LevelModel.instance.gameObject.SetActive(false);
    }
    #endregion
    public enum RewardType
    {
        MoreArrows,
        DoubleCoins,
        RevivePlayer
    }

    public RewardType rewardType;
    /// <summary>
    /// Runs when a rewarded video finishes. MoreArrows sets the current weapon's ammo to 2 and
    /// closes the notice. DoubleCoins adds the level's cash reward a second time, on top of the one
    /// paid in OnLevelComplete. RevivePlayer revives the player and hides its button. Afterwards,
    /// another rewarded video is requested.
    /// </summary>
    private void WatchVideoReward()
    {
        switch (rewardType)
        {
            case RewardType.MoreArrows:
                LevelModel.instance.currentWeapon.ammo = 2;
                CloseNoticeDialog();
                break;
            case RewardType.DoubleCoins:
                Constants.SetCoins(Constants.GetCoins() + Constants.GetLevelCardRewardCash(Gameplay_Script_Handler.gsh.selectedLevel));
                watchVideoForDoubleCoins.SetActive(false);
                break;
            case RewardType.RevivePlayer:
                RevivePlayer();
                watchVideoToRevivePlayer.SetActive(false);
                break;
        }
        ConsoliAds.Instance.LoadRewarded(4);
    }
    /// <summary>
    /// Counts the text up one step per frame after a half-second real-time pause. Amounts up to 100
    /// go up by 1, and larger amounts by 100. For 250 it shows 100, 200 and 300, then the final
    /// line sets 250.
    /// </summary>
    IEnumerator IncrementalDisplay(Text targetText, int targetAmount)
    {
        targetText.text = string.Empty;
        yield return new WaitForSecondsRealtime(.5f);
        int counter = 0;
        while (counter < targetAmount)
        {
            counter += targetAmount > 100 ? 100 : 1;
            targetText.text = counter.ToString();
            yield return null;
        }
        targetText.text = targetAmount.ToString();
    }
    public enum ObjectiveCategory { MissionClear, Accuracy, Headshot, Time, PlayerHP }
    /// <summary>
    /// Scores one objective slot. It stores 1 or 0 as the slot's status for the level, shows or
    /// hides that slot's star, counts earned stars, and then writes the objective text to the
    /// result screen. MissionClear always succeeds.
    /// </summary>
    void GetResult(int starNumber, int requiredAmount, ObjectiveCategory category)
    {
        switch (category)
        {
            case ObjectiveCategory.MissionClear:
                Constants.SetLevelCardObjectiveNumberStatus(Gameplay_Script_Handler.gsh.selectedLevel, starNumber, 1);
                starsObjectLevelComplete[starNumber].SetActive(true);
                earnedStarsCount++;
                break;
            case ObjectiveCategory.Accuracy:
                // With no shots recorded, each kill counts as one shot, so any kill gives 100%,
                // and no kills gives 0% without dividing by zero.
                if (bulletsFired == 0)
                    bulletsFired = Math.Max(enemiesKilled, 1);

                // An integer percentage of kills per shot: 3 kills from 4 shots gives 75.
                int enemeyKillCount = ((enemiesKilled * 100) / bulletsFired);

                Constants.SetLevelCardObjectiveNumberStatus(Gameplay_Script_Handler.gsh.selectedLevel, starNumber, enemeyKillCount >= requiredAmount ? 1 : 0);
                if (enemeyKillCount >= requiredAmount)
                {
                    starsObjectLevelComplete[starNumber].SetActive(true);
                    earnedStarsCount++;
                }
                else
                    starsObjectLevelComplete[starNumber].SetActive(false);
                break;
            case ObjectiveCategory.Headshot:
                Constants.SetLevelCardObjectiveNumberStatus(Gameplay_Script_Handler.gsh.selectedLevel, starNumber, headshotCount >= requiredAmount ? 1 : 0);
                if (headshotCount >= requiredAmount)
                {
                    starsObjectLevelComplete[starNumber].SetActive(true);
                    earnedStarsCount++;
                }
                else
                    starsObjectLevelComplete[starNumber].SetActive(false);
                break;
            case ObjectiveCategory.Time:
                // Compares elapsed seconds; for example, 41.7 against a requirement of 45 passes.
                Constants.SetLevelCardObjectiveNumberStatus(Gameplay_Script_Handler.gsh.selectedLevel, starNumber, timeLevelStarted <= requiredAmount ? 1 : 0);
                if (timeLevelStarted <= requiredAmount)
                {
                    starsObjectLevelComplete[starNumber].SetActive(true);
                    earnedStarsCount++;
                }
                else
                    starsObjectLevelComplete[starNumber].SetActive(false);

                break;
            case ObjectiveCategory.PlayerHP:
                // Remaining health as a percentage of the maximum, truncated to an int before the
                // comparison.
                int playerHealth = (int)((playerController.hitPoints / playerController.maximumHitPoints) * 100);
                Constants.SetLevelCardObjectiveNumberStatus(Gameplay_Script_Handler.gsh.selectedLevel, starNumber, playerHealth >= requiredAmount ? 1 : 0);
                if (playerHealth >= requiredAmount)
                {
                    starsObjectLevelComplete[starNumber].SetActive(true);
                    earnedStarsCount++;
                }
                else
                    starsObjectLevelComplete[starNumber].SetActive(false);
                break;
        }
        objectiveStarsText[starNumber].text = TranslateObjectiveCategory(requiredAmount, category);
    }

    /// <summary>
    /// Builds the objective label and upper-cases it. Accuracy adds "Above" below 100, so 80 reads
    /// "HIT ACCURACY ABOVE 80%" and 100 reads "HIT ACCURACY 100%". Headshot is plural above one, as
    /// in "3 HEADSHOTS". A category outside the switch yields an empty string.
    /// </summary>
    public string TranslateObjectiveCategory(int amount, ObjectiveCategory category)
    {
        string obj = string.Empty;
        switch (category)
        {
            case ObjectiveCategory.Accuracy:
                obj = "Hit Accuracy " + (amount < 100 ? "Above " : string.Empty) + amount + "%";
                break;
            case ObjectiveCategory.Headshot:
                obj = amount + " Headshot" + (amount > 1 ? "s" : string.Empty);
                break;
            case ObjectiveCategory.MissionClear:
                obj = "Clear Mission";
                break;
            case ObjectiveCategory.PlayerHP:
                obj = "Player Health Above " + amount + "%";
                break;
            case ObjectiveCategory.Time:
                obj = "Clear Within " + amount + " seconds";
                break;
        }

        return obj.ToUpper();
    }


}
