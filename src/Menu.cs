/*
 * Runs the main menu scene. On enable it spawns the environment, resets time, refreshes power
 * data, copies level and chapter settings from EconomyManager into Constants, sets the audio
 * toggles, and acts on stored one-shot flags that open the power dialog or level selection. Button
 * handlers switch between the MainMenu, LevelSelection and Upgrades panels, and currentID records
 * which panel Upgrades returns to. Starting a level checks power and the required bow, spends 2
 * power and loads scene 2. Coroutines drive the sidebar slide, the chapter swap and the reward and
 * feedback animations, each hiding its object once its clip has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// Environment is a prefab instantiated on every enable; thisCanvas and anotherCanvas are
    /// swapped by the chapter unlock effect.
    /// </summary>
    public GameObject Environment, MainMenu, LevelSelection, Upgrades, InventoryUpgrades, Settings, Loading, thisCanvas, anotherCanvas, weaponCamera, UserPowerUI;
    /// <summary>
    /// Read only by BackFromUpgrades: 0 reopens MainMenu and any other value reopens
    /// LevelSelection. GoToLevelSelection and the required-weapon upgrade path set it to 1; other
    /// handlers set it to 0.
    /// </summary>
    private int currentID;

    [Header("Sprites")]
    public Sprite toggleOnSprite;
    public Sprite toggleOffSprite;

    [Header("UI Components")]
    public Image musicImage;
    public Image soundImage;

    [Header("Animations")]
    public AnimationClip powerAddAnimation;
    public AnimationClip coinAddAnimation, cashAddAnimation, feedbackAnimation, feedbackAnimationOtherCanvas;

    [Header("Animation Components")]
    public Animation powerAnimator;
    public Animation coinAddAnimator, cashAddAnimator, FeedbackAnimationComponent, FeedbackAnimationComponentOtherCanvas;

    [Header("Strings")]
    public string fullPowerString = "POWER IS ALREADY FULL";
    public string insufficientCoinsStrings = "YOU HAVE INSUFFICIENT COINS";
    /// <summary>
    /// Static, so its value carries across reloads of the menu scene; LoadTheGameplay flips it on
    /// each call, so the ad shows on the 1st, 3rd, 5th level start and so on.
    /// </summary>
    private static bool AdOnlyonce = true;

    private float animationSpeed = 100;

    /// <summary>
    /// Assigned in OnEnable, so it refers to the most recently enabled Menu.
    /// </summary>
    public static Menu instance;

    private void OnEnable()
    {
        instance = this;
        Instantiate(Environment, Vector3.zero, Quaternion.identity);
        CustomAnalytics.logDesignEvent("User entered main menu");
        // Puts time back to normal speed and the physics step back to 0.02 s (50 steps per
        // second); the scaled waits below, such as DelayedPowerDialog's, only advance while
        // timeScale is above zero.
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;

        //Time Management
        TimeManagement.instance.RefreshData();
        MainMenu.SetActive(true);
        currentID = 0;
        // Runs on every menu entry and overwrites the stored level and chapter settings with the
        // current EconomyManager data.
        SetDefaultPlayerPrefs();

        if (SoundManager.instance != null)
        {
            // The flag passed is true when the stored music status is 0, meaning off.
            SoundManager.instance.set_AudioListinerMusic(1, (Constants.GetMusicStatus() == 0));
            SoundManager.instance.playMusic_Sound(SoundManager.instance.MM);
        }
        // Status 1 means on; any other value shows the off sprite.
        musicImage.sprite = Constants.GetMusicStatus() == 1 ? toggleOnSprite : toggleOffSprite;
        soundImage.sprite = Constants.GetSoundStatus() == 1 ? toggleOnSprite : toggleOffSprite;

        // One-shot flag: it is cleared before acting, so the power dialog opens once per setting
        // of the flag.
        if (Constants.GetGoToPowerDialog() == 1)
        {
            Constants.SetGoToPowerDialog(0);
            StartCoroutine(DelayedPowerDialog());
        }

        // Same one-shot pattern, here skipping straight to level selection.
        if (Constants.GetGoToNextLevel() == 1)
        {
            Constants.SetGoToNextLevel(0);
            GoToLevelSelection();
        }

        StartCoroutine(DelayedPrefs());
    }

    /// <summary>
    /// For each level card it writes the three star tiers (index 0, 1, 2: amount and enum as int),
    /// the cash and gold rewards and the main objective under that level's index, then each
    /// chapter's star requirement. Example: with 10 cards and 4 chapters, levels 0 to 9 are
    /// written, the level total is 10 and the chapter total is stored as 3.
    /// </summary>
    private void SetDefaultPlayerPrefs()
    {
        for (int i = 0; i < EconomyManager.instance.levelCards.Length; i++)
        {
            Constants.SetLevelCardObjectiveNumberAmount(i, 0, EconomyManager.instance.levelCards[i].oneStarObjectiveAmount);
            Constants.SetLevelCardObjectiveNumberAmount(i, 1, EconomyManager.instance.levelCards[i].twoStarObjectiveAmount);
            Constants.SetLevelCardObjectiveNumberAmount(i, 2, EconomyManager.instance.levelCards[i].threeStarObjectiveAmount);
            Constants.SetLevelObjectiveNumberType(i, 0, (int)EconomyManager.instance.levelCards[i].oneStarObjective);
            Constants.SetLevelObjectiveNumberType(i, 1, (int)EconomyManager.instance.levelCards[i].twoStarObjective);
            Constants.SetLevelObjectiveNumberType(i, 2, (int)EconomyManager.instance.levelCards[i].threeStarObjective);
            Constants.SetLevelCardRewardCash(i, EconomyManager.instance.levelCards[i].cashReward);
            Constants.SetLevelCardRewardGold(i, EconomyManager.instance.levelCards[i].goldReward);
            Constants.SetLevelObjectiveMain(i, EconomyManager.instance.levelCards[i].levelMainObjective);
        }
        for (int i = 0; i < EconomyManager.instance.chaptersList.Length; i++)
        {
            Constants.SetChapterRequiredStars(i, EconomyManager.instance.chaptersList[i].starsRequired);
        }
        Constants.SetTotalLevels(EconomyManager.instance.levelCards.Length);
        // Stored as length minus one, which is the highest chapter index rather than the count.
        Constants.SetTotalChapters(EconomyManager.instance.chaptersList.Length - 1);
    }

    /// <summary>
    /// Waits 2 real seconds, unaffected by timeScale, and starts the chapter timer only when the
    /// stored flag is 1 and the chapterTimerOnce guard is still false. Setting the guard first
    /// keeps later runs of this coroutine from starting the timer again while it stays true.
    /// </summary>
    IEnumerator DelayedPrefs()
    {
        yield return new WaitForSecondsRealtime(2.0f);
        if (Constants.GetChapterTimerStart() == 1 && TimeManagement.instance.chapterTimerOnce == false)
        {
            TimeManagement.instance.chapterTimerOnce = true;
            TimeManagement.instance.ChapterTimerCoroutineManager();
        }
    }

    public void ChapterUnlockEffect(string textToDisplay)
    {
        StartCoroutine(EffectManager(textToDisplay));
    }

    /// <summary>
    /// Hides this canvas, shows the other one and plays the text on the other canvas's feedback
    /// animation, then swaps the canvases back after 2 real seconds. DelayedObjectDisabler hides
    /// the animation object separately, after the clip's length.
    /// </summary>
    IEnumerator EffectManager(string textToDisplay)
    {
        thisCanvas.SetActive(false);
        anotherCanvas.SetActive(true);
        PlayFeebackActionAnimation(textToDisplay, false);
        yield return new WaitForSecondsRealtime(2.0f);
        thisCanvas.SetActive(true);
        anotherCanvas.SetActive(false);
    }

    private void Update()
    {
        //Pressing Escape key on main menu
        if (MainMenu.activeInHierarchy && Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape on any other panel is ignored, because the check requires MainMenu to be
            // active in the hierarchy.
            ConsoliGSSUtills.showExitAd();
        }
    }

    IEnumerator DelayedPowerDialog()
    {
        // Scaled time, so this delay depends on the timeScale reset in OnEnable.
        yield return new WaitForSeconds(1.0f);
        PowerUIManager();
    }

    /// <summary>
    /// Go to Level Selection on Event
    /// </summary>
    public void GoToLevelSelection()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        // Marks LevelSelection as the panel to return to when coming back from Upgrades.
        currentID = 1;
        LevelSelection.SetActive(true);
        MainMenu.SetActive(false);
        EconomyManager.instance.OpenLevelSelectionScene();
    }

    /// <summary>
    /// Go back to Main Menu
    /// </summary>
    public void GoBackToMainMenu()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        // Both branches show MainMenu and hide LevelSelection; if neither panel is active in the
        // hierarchy, no panel changes, though currentID is still reset.
        currentID = 0;
        if (MainMenu.activeInHierarchy)
        {
            MainMenu.SetActive(true);
            LevelSelection.SetActive(false);
        }
        else if (LevelSelection.activeInHierarchy)
        {
            MainMenu.SetActive(true);
            LevelSelection.SetActive(false);
        }
    }

    /// <summary>
    /// Go Back from Upgrades Screen
    /// </summary>
    public void BackFromUpgrades()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        if (currentID == 0)
        {
            MainMenu.SetActive(true);
        }
        else
        {
            LevelSelection.SetActive(true);
        }
        Upgrades.SetActive(false);
    }

    /// <summary>
    /// Go To Upgrades Screen
    /// </summary>
    public void GoToUpgrades()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        Upgrades.SetActive(true);
        MainMenu.SetActive(false);
        weaponCamera.SetActive(true);

        // Resets currentID to 0, so leaving Upgrades opened from here always returns to MainMenu,
        // even after GoToLevelSelection had set it to 1.
        currentID = 0;
        EconomyManager.instance.economyUI.arrowEconomyUI.SetActive(false);
        EconomyManager.instance.economyUI.bowEconomyUI.SetActive(true);
        // Opens the bow screen on the bow at index 0.
        EconomyManager.instance.ChangeBow(0);
    }

    /// <summary>
    /// Rate the App
    /// </summary>
    public void RateButton()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        CustomAnalytics.logDesignEvent("User clicked rate button from main menu");
        ConsoliGSSUtills.openRateApp();
    }

    /// <summary>
    /// More Games Button
    /// </summary>
    public void MoreGamesButton()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        CustomAnalytics.logDesignEvent("User clicked more games from main menu");
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }

    /// <summary>
    /// Manages the Animation of UI Components and calls Level Card Refresher Method
    /// </summary>
    public void AnimateSideBar(RectTransform targetTransform, int index = 3)
    {
        // Stops any slide still running on the stored enumerator so that two slides don't move the
        // same transform at once.
        if (sideBarAnimation != null)
            StopCoroutine(sideBarAnimation);
        targetTransform.anchoredPosition = new Vector2(300, targetTransform.anchoredPosition.y);
        sideBarAnimation = AnimationManager(targetTransform, index);
        StartCoroutine(sideBarAnimation);
    }

    /// <summary>
    /// Holds the running slide so that AnimateSideBar can stop it.
    /// </summary>
    IEnumerator sideBarAnimation;

    /// <summary>
    /// Starts the panel at x = 300 and refreshes its data by index: 1 for bows, 2 for arrows, 3
    /// (the default) for the level sidebar; any other index refreshes nothing. It then plays the
    /// whoosh, waits 0.05 scaled seconds and slides the panel back to x = 0.
    /// </summary>
    IEnumerator AnimationManager(RectTransform targetTransform, int index = 3)
    {
        targetTransform.anchoredPosition = new Vector3(300, targetTransform.anchoredPosition.y, targetTransform.localPosition.z);
        while (targetTransform.anchoredPosition.x < 300)
        {
            targetTransform.localPosition += new Vector3((300 * Time.deltaTime * 4), 0, 0);
            yield return null;
        }

        if (index == 1)
        {
            EconomyManager.instance.bowUIManager();
        }
        else if (index == 2)
        {
            EconomyManager.instance.arrowUIManager();
        }
        else if (index == 3)
        {
            EconomyManager.instance.LevelSideBarDataRefresher();
        }

        if (SoundManager.instance != null)
        {
            SoundManager.instance.WhooshSound();
        }
        yield return new WaitForSeconds(0.05f);

        while (targetTransform.anchoredPosition.x > 0)
        {
            // Moves 300 * 4 = 1200 units per second; at 60 fps that is 20 units per frame, so
            // going from 300 to 0 takes about 15 frames. The last step can pass below 0, so the
            // line after the loop snaps x to exactly 0.
            targetTransform.localPosition -= new Vector3((300 * Time.deltaTime * 4), 0, 0);
            yield return null;
        }
        targetTransform.anchoredPosition = new Vector3(0, targetTransform.anchoredPosition.y, targetTransform.localPosition.z);
    }

    public void AnimateChapters(int previousChapter, int nextChapter)
    {
        StopCoroutine(AnimateChapter(previousChapter, nextChapter));
        StartCoroutine(AnimateChapter(previousChapter, nextChapter));
    }

    /// <summary>
    /// Hides the chapter navigation group (the parent of NextChapterButton) and the previous
    /// chapter, waits briefly, then shows the next chapter and restores the navigation. Both
    /// arguments index chaptersList directly, so each must be in range.
    /// </summary>
    IEnumerator AnimateChapter(int previousChapter, int nextChapter)
    {
        bool previousChapterUnlocked = (EconomyManager.instance.chaptersList[previousChapter].chapterObject.GetComponent<Chapter>().chapterUnlocked) ? true : false;
        bool nextChapterUnlocked = (EconomyManager.instance.chaptersList[nextChapter].chapterObject.GetComponent<Chapter>().chapterUnlocked) ? true : false;
        EconomyManager.instance.economyUI.NextChapterButton.transform.parent.gameObject.SetActive(false);
        EconomyManager.instance.chaptersList[previousChapter].chapterObject.SetActive(false);
        if (SoundManager.instance != null)
        {
            SoundManager.instance.WhooshSound();
        }
        // Six times the current frame time, about 0.1 s at 60 fps, measured in scaled time.
        yield return new WaitForSeconds(Time.deltaTime * 6);
        EconomyManager.instance.chaptersList[nextChapter].chapterObject.SetActive(true);
        EconomyManager.instance.economyUI.NextChapterButton.transform.parent.gameObject.SetActive(true);
    }

    public void PowerUIManager()
    {
        // Opens the dialog only while power is below max and shows the current value; at or above
        // max it shows the full-power message on the primary canvas instead.
        if (TimeManagement.instance.currentUserPower < TimeManagement.instance.maxUserPower)
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.buttonClickSound();
            }
            CustomAnalytics.logDesignEvent("User entered power dialog");
            UserPowerUI.SetActive(true);
            EconomyManager.instance.economyUI.userPowerBatteryText.text = TimeManagement.instance.currentUserPower.ToString();
        }
        else
        {
            PlayFeebackActionAnimation(fullPowerString, true);
        }
    }

    /// <summary>
    /// Start the selected level if enough power and the required weapon are available
    /// </summary>
    public void PlayTheGame()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        // 2 is the amount LoadTheGameplay subtracts; below that the power dialog opens instead of
        // the level.
        if (TimeManagement.instance.currentUserPower >= 2)
        {
            // Bows are compared by index, so any equipped index at or above the requirement
            // passes. Example: with required 2, equipped 3 loads the level and equipped 1 opens
            // the dialog.
            if (EconomyManager.instance.currentEquippedBow >= EconomyManager.instance.levelCards[EconomyManager.instance.currentLevel].requiredWeaponNumber)
            {
                LoadTheGameplay();
            }
            else
            {
                ShowRequiredWeaponDialog();
            }
        }
        else
        {
            PowerUIManager();
        }
    }

    /// <summary>
    /// PlayTheGame calls this with the default false. Example: if the required bow is named Hunter,
    /// the text reads "HUNTER\nIS REQUIRED TO SUCCESSFULLY COMPLETE THIS LEVEL."; with true it
    /// reads "AN UPGRADE IS REQUIRED FOR HUNTER\nTO SUCCESSFULLY COMPLETE THIS LEVEL."
    /// </summary>
    private void ShowRequiredWeaponDialog(bool isWeaponUpgrade = false)
    {
        EconomyManager.instance.economyUI.requiredWeaponHeadingText.text = (isWeaponUpgrade) ? "REQUIRED WEAPON UPGRADE" : "REQUIRED WEAPON";
        EconomyManager.instance.economyUI.requiredWeaponDialog.SetActive(true);
        EconomyManager.instance.economyUI.requiredWeaponText.text = ((isWeaponUpgrade) ? "AN UPGRADE IS REQUIRED FOR " +
                                                                     EconomyManager.instance.bowEconomy[EconomyManager.instance.levelCards[EconomyManager.instance.currentLevel].requiredWeaponNumber].WeaponName.ToUpper() +
                                                                     "\n" : EconomyManager.instance.bowEconomy[EconomyManager.instance.levelCards[EconomyManager.instance.currentLevel].requiredWeaponNumber].WeaponName.ToUpper()
                                                                    + "\nIS REQUIRED ") + "TO SUCCESSFULLY COMPLETE THIS LEVEL.";
    }

    public void Ignore()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        EconomyManager.instance.economyUI.requiredWeaponDialog.SetActive(false);
        // Starts the level with the lower bow; in the flow shown, PlayTheGame has already passed
        // the power check before this dialog opens.
        LoadTheGameplay();
    }

    public void GoToUpgradeFromRequiredWeaponDialog()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        EconomyManager.instance.economyUI.requiredWeaponDialog.SetActive(false);

        // Set to 1 so that leaving Upgrades returns to LevelSelection; the bow screen then opens
        // on the level's required bow.
        currentID = 1;
        Upgrades.SetActive(true);
        MainMenu.SetActive(false);
        weaponCamera.SetActive(true);

        EconomyManager.instance.economyUI.arrowEconomyUI.SetActive(false);
        EconomyManager.instance.economyUI.bowEconomyUI.SetActive(true);
        EconomyManager.instance.ChangeBow(EconomyManager.instance.levelCards[EconomyManager.instance.currentLevel].requiredWeaponNumber);
    }

    /// <summary>
    /// Load the Gameplay
    /// </summary>
    public void LoadTheGameplay()
    {
        // Spends 2 power, saves it and refreshes the timing data before the scene changes.
        // Example: 5 power becomes 3.
        TimeManagement.instance.currentUserPower -= 2;
        Constants.SetUserPower(TimeManagement.instance.currentUserPower);
        TimeManagement.instance.RefreshData();
        // The static flag alternates, so ad 5 is shown on every other call.
        if (AdOnlyonce == true)
            ConsoliGSSUtills.showAd(5);
        AdOnlyonce = !AdOnlyonce;
        Loading.SetActive(true);

        // After the deduction, power equals max only if it was 2 above max before; in that case
        // AddUserPowerBars(0, false) runs and the saved recharge time keys are deleted.
        if(TimeManagement.instance.currentUserPower == TimeManagement.instance.maxUserPower)
        {
            TimeManagement.instance.AddUserPowerBars(0, false);
            PlayerPrefs.DeleteKey(Constants.SAVED_TIME);
            PlayerPrefs.DeleteKey(Constants.USER_POWER_SAVED_SECONDS);
        }
        // Stores the chosen level index and its user-level reward under that index, then loads the
        // scene at build index 2.
        Constants.SetCurrentLevelSelected(EconomyManager.instance.currentLevel);
        Constants.SetLevelCardUserLevel(EconomyManager.instance.currentLevel, EconomyManager.instance.levelCards[EconomyManager.instance.currentLevel].userLevelReward);
        SceneManager.LoadScene(2);
    }

    /// <summary>
    /// Music Toggle Button
    /// </summary>
    public void Music()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        // The sprite shown holds the toggle state: the stored status becomes 1 when the on sprite
        // is showing and 0 otherwise.
        musicImage.sprite = (musicImage.sprite == toggleOnSprite) ? toggleOffSprite : toggleOnSprite;
        Constants.SetMusicStatus((musicImage.sprite == toggleOnSprite) ? 1 : 0);
        if (SoundManager.instance != null)
        {
            SoundManager.instance.set_AudioListinerMusic(1, (Constants.GetMusicStatus() == 0));
        }
    }

    /// <summary>
    /// Sound Toggle Button
    /// </summary>
    public void Sound()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        // Same toggle as Music, but it drives set_AudioListinerVolume from the sound status.
        soundImage.sprite = (soundImage.sprite == toggleOnSprite) ? toggleOffSprite : toggleOnSprite;
        Constants.SetSoundStatus((soundImage.sprite == toggleOnSprite) ? 1 : 0);
        if (SoundManager.instance != null)
        {
            SoundManager.instance.set_AudioListinerVolume(1, (Constants.GetSoundStatus() == 0));
        }
    }

    /// <summary>
    /// Disable Object / Panels
    /// </summary>
    public void ObjectDisabler(GameObject objectToDisable)
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        objectToDisable.SetActive(false);
    }

    /// <summary>
    /// Enable Object / Panels
    /// </summary>
    public void ObjectEnabler(GameObject objectToEnable)
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        objectToEnable.SetActive(true);
    }

    public void PrivacyLink()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }
        Application.OpenURL("http://studio.example/privacy-policy/");
    }

    public void PlayPowerAnimation()
    {
        // Shows the animator's object, plays the clip by name, passes the clip length to the sound
        // manager and hides the object after that length.
        powerAnimator.gameObject.SetActive(true);
        powerAnimator.Play(powerAddAnimation.name);
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PowerAddSound(powerAddAnimation.length);
        }
        StartCoroutine(DelayedObjectDisabler(powerAddAnimation, powerAnimator));
    }

    public void PlayCoinAnimation()
    {
        // Same show, play, sound and hide sequence as PlayPowerAnimation, using the coin clip.
        coinAddAnimator.gameObject.SetActive(true);
        coinAddAnimator.Play(coinAddAnimation.name);
        if (SoundManager.instance != null)
        {
            SoundManager.instance.CoinAddSound(coinAddAnimation.length);
        }
        StartCoroutine(DelayedObjectDisabler(coinAddAnimation, coinAddAnimator));
    }

    public void PlayCashAnimation()
    {
        // Same sequence again, using the cash clip.
        cashAddAnimator.gameObject.SetActive(true);
        cashAddAnimator.Play(cashAddAnimation.name);
        if (SoundManager.instance != null)
        {
            SoundManager.instance.CashAddSound(cashAddAnimation.length);
        }
        StartCoroutine(DelayedObjectDisabler(cashAddAnimation, cashAddAnimator));
    }

    public void PlayFeebackActionAnimation(string textToDisplay, bool primaryCanvas = true)
    {
        // When primaryCanvas is true it uses the main feedback text with no sound; when false it
        // uses the other canvas's text and plays the chapter unlock sound. Either way the text is
        // upper-cased and the Animation component's object is hidden after its clip.
        if (primaryCanvas)
        {
            EconomyManager.instance.economyUI.feedbackActionText.text = textToDisplay.ToUpper();
            EconomyManager.instance.economyUI.feedbackActionText.gameObject.SetActive(true);
            FeedbackAnimationComponent.Play(feedbackAnimation.name);
            StartCoroutine(DelayedObjectDisabler(feedbackAnimation, FeedbackAnimationComponent));
        }
        else
        {
            EconomyManager.instance.economyUI.feedbackActionTextOtherCanvas.text = textToDisplay.ToUpper();
            EconomyManager.instance.economyUI.feedbackActionTextOtherCanvas.gameObject.SetActive(true);
            FeedbackAnimationComponentOtherCanvas.Play(feedbackAnimationOtherCanvas.name);
            if (SoundManager.instance != null)
            {
                SoundManager.instance.ChapterUnlockSound();
            }
            StartCoroutine(DelayedObjectDisabler(feedbackAnimationOtherCanvas, FeedbackAnimationComponentOtherCanvas));
        }
    }

    IEnumerator DelayedObjectDisabler(AnimationClip clip, Animation animator)
    {
        // Real-time wait, so the object is still hidden on schedule when timeScale is 0.
        yield return new WaitForSecondsRealtime(clip.length);
        animator.gameObject.SetActive(false);
    }
}
