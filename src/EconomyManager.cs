/*
 * Runs the menu economy. It reads saved currency, user level, weapon unlock and upgrade state, and
 * level progress through Constants into the bowEconomy, arrowEconomy, levelCards and chaptersList
 * arrays, then shows them through the references gathered in EconomyUI. On enable it sets the
 * static instance, runs DataRefreshManager, RefreshLevelCardData and StoreButtonsManager, and
 * subscribes to the rewarded-video event. Purchase and upgrade handlers first write the new
 * balance and state through Constants, then call DataRefreshManager, which reads everything back.
 * The cursor fields currentBow, currentArrow, currentChapter, currentLevel and nextUpgrade are
 * shared across handlers, and several methods rely on an earlier call having set them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EconomyManager : MonoBehaviour {

	/// <summary>
	/// Set in OnEnable, so other scripts can reach the active manager without a reference; it holds
	/// whichever instance was enabled last.
	/// </summary>
	public static EconomyManager instance;

	/// <summary>
	/// Receives userLevel and userLevelProgress from DataRefreshManager; the progress bar divides
	/// progress by the points needed for that level.
	/// </summary>
	public PlayerData playerData;

	/// <summary>
	/// Indexed by currentBow; the same index is passed to Constants with weapon category 0 for lock
	/// status, upgrade level and the equipped weapon.
	/// </summary>
	public BowEconomy[] bowEconomy;

	/// <summary>
	/// Indexed by currentArrow; the same index is passed to Constants with weapon category 1.
	/// </summary>
	public ArrowEconomy[] arrowEconomy;

	/// <summary>
	/// Six cards per chapter: card i belongs to chapter i / 6 and is child i % 6 of that chapter's
	/// first child, so the length is expected to match the chapters that are not marked coming
	/// soon.
	/// </summary>
	public LevelCard[] levelCards;

	/// <summary>
	/// Each chapter's unlocked state and star total are recomputed in RefreshLevelCardData; the
	/// order here is the order the chapter arrows step through.
	/// </summary>
	public Chapter[] chaptersList;

	public EconomyUI economyUI;

	/// <summary>
	/// Groups every UI reference the manager writes to, serialized so it can be filled in the
	/// Inspector; none of these fields are assigned in code.
	/// </summary>
	[Serializable]
  public class EconomyUI
  {

	//BOW UI

		[Header ("Bow")]
		public Image bowAttackFiller;
		public Image bowSpeedFiller;
		public Image bowStabilityFiller;
		public Image bowConvergentFiller;
		public Image bowPowerFiller;

		/// <summary>
		/// Preview bars that bowUIManager sets to each stat plus the next upgrade's amount, drawn
		/// behind the current-value bars.
		/// </summary>
		public Image bowAttackUpgradeFiller;
		public Image bowSpeedUpgradeFiller;
		public Image bowStabilityUpgradeFiller;
		public Image bowConvergentUpgradeFiller;

		public Image weaponBowImage;

		public GameObject bowLockImage;

		public Text bowUnlockPriceText;
		public Text bowUpgradeText;

		public Text bowNameText;
		public Text bowStatusText;

		/// <summary>
		/// Swapped by EnableBow and EnableArrow so that the tab for the active weapon type shows
		/// its on sprite.
		/// </summary>
		public Sprite weaponBowOnSprite;
		public Sprite weaponBowOffSprite;

	//ARROW UI

		[Header ("Arrow")]
		public Image arrowAttackFiller;
		public Image arrowCriticalFiller;

		public Image arrowAttackUpgradeFiller;
		public Image arrowCriticalUpgradeFiller;

		public Image weaponArrowImage;

		public Text arrowUnlockPriceText;
		public Text arrowUpgradeText;

		public Text arrowNameText;
		public Text arrowDescriptionHeadingText;
		public Text arrowDescriptionText;
		public Text arrowStatusText;
		
		public Sprite weaponArrowOnSprite;
		public Sprite weaponArrowOffSprite;
		
	//LEVEL SELECTION UI

		[Header ("Level Selection")]
		public Text levelLabelText;

		public Text levelObjectiveDescriptionText;
		public Text oneStarLevelObjectiveText;
		public Text twoStarLevelObjectiveText;
		public Text threeStarLevelObjectiveText;

		public Text levelCashRewardsText;
		public Text levelGoldRewardsText;
		public Text userLevelRewardsText;

		public Image oneStarLevelObjectiveImage;
		public Image twoStarLevelObjectiveImage;
		public Image threeStarLevelObjectiveImage;

		public Button levelSelectionPlayButton;
	
	// SPRITE BOX

		[Header ("Sprites")]
		public Sprite levelCardEmptyStarSprite;
		public Sprite levelCardFilledStarSprite;

		public Sprite levelObjectiveEmptyStarSprite;
		public Sprite levelObjectiveFilledStarSprite;

		/// <summary>
		/// Chosen per level card from levelStatus, which SetLevelCard reads as 1 or not from the
		/// saved level status.
		/// </summary>
		public Sprite threeStarCompletedLevelStatusSprite;
		public Sprite lessThanThreeStarCompletedLevelStatusSprite;

	// GENERIC UI 

		[Header ("Generic")]
		public Text CashText;
		public Text GoldCoinsText;

		public Text userLevelText;

		public Text chapterTitleText;
		public Text chapterEarnedStarsText;
		public Text powerTimerText;
		public Text[] chapterTimerText;
		public Text userPowerBatteryText;
		public Text cashToAddText;
		public Text goldCoinsToAddText;
		public Text feedbackActionText;
		public Text feedbackActionTextOtherCanvas;

		public Image userPowerFiller;
		public Image userLevelProgress;

		public Button equipButton;

	//STORE UI

		[Header ("Store UI")]
		public GameObject removeAdsButton;
		public GameObject unlockAllLevelsButton;
		public GameObject unlockEverythingButton;
		public GameObject unlimitedHealthButton;
		public GameObject unlimitedArrowsButton;

	//DIALOG GAMEOBJECTS

		[Header ("Dialog GameObjects")]
		public GameObject requiredWeaponDialog;
		public Text requiredWeaponText;
		public Text requiredWeaponHeadingText;

	//GROUPED UI ELEMENTS

		[Header ("Grouped UI Elements")]
		public GameObject bowEconomyUI;
		public GameObject arrowEconomyUI;
		public GameObject bowButtons;
		public GameObject arrowButtons;
		public GameObject NextChapterButton;
		public GameObject PreviousChapterButton;
		public GameObject NextBowButton;
		public GameObject PreviousBowButton;
		/// <summary>
		/// Shown for 0.35 seconds by ShowShine after each purchase or upgrade.
		/// </summary>
		public GameObject weaponShineEffect;

	// SIDE BARS

		[Header ("Side Bars")]
		public RectTransform upgradeSideBar;
		public RectTransform levelSelectionSideBar;

	// COLORS

		[Header ("Colors")]
		public Color levelObjectiveCompletedColor;
		public Color levelObjectiveIncompleteColor;
  }

	// Economy Meta

  [HideInInspector]
  public int currentBow = 0;
  /// <summary>
  /// Index of the arrow shown in the upgrade view; starts at 0 and is changed only by ChangeArrow.
  /// </summary>
  [HideInInspector]
  public int currentArrow = 0;
  /// <summary>
  /// Shared by bows and arrows: whichever of bowUIManager or arrowUIManager ran last sets it, and
  /// BuyBowUpgrade and BuyArrowUpgrade read it for the cost, so the matching UI manager must have
  /// run first.
  /// </summary>
  [HideInInspector]
  public int nextUpgrade;
  /// <summary>
  /// Cached copy of the saved cash; purchase checks compare against it, so it must be refreshed
  /// through DataRefreshManager or the animators after any change to the stored value.
  /// </summary>
  [HideInInspector]
  public int currentCash;
  [HideInInspector]
  public int currentGoldCoins;
  /// <summary>
  /// Index into chaptersList of the chapter on screen; NextChapter and PreviousChapter change it
  /// without a bounds check and rely on the navigation buttons being hidden at the ends.
  /// </summary>
  [HideInInspector]
  public int currentChapter;
  /// <summary>
  /// Index into levelCards of the highlighted card, read by the side bar and star text methods.
  /// </summary>
  [HideInInspector]
  public int currentLevel;
  /// <summary>
  /// Count of playable levels: card indices below this value are unlocked, and the play button is
  /// enabled only for them.
  /// </summary>
  [HideInInspector]
  public int unlockedLevels;
  /// <summary>
  /// Counted anew by each RefreshLevelCardData call; chapters marked coming soon are never counted.
  /// </summary>
  [HideInInspector]
  public int unlockedChapters;
  /// <summary>
  /// Equipped bow index read from Constants.GetCurrentWeapon; compared with currentBow to choose
  /// between the equip button and the EQUIPPED status.
  /// </summary>
  [HideInInspector]
  public int currentEquippedBow;

  /// <summary>
  /// Keeps the data management playerData,refreshes all stats data and call refresh level card data function.
  /// </summary>
	private void OnEnable()
	{
    // Assigns the static variable for access to economy manager.
		instance = this;

		// instance is set before these calls so that anything they trigger can already reach this
		// manager; the weapon and currency refresh runs before the level card pass.
		DataRefreshManager();

    RefreshLevelCardData();

    StoreButtonsManager();

    // Paired with the removal in OnDisable, so each enable adds exactly one handler and a
    // re-enabled object is not rewarded twice per video.
    ConsoliAds.onRewardedVideoAdShownEvent += WatchVideoReward;
  }

  /// <summary>
  /// Manages the UI elements in the store.
  /// </summary>
  public void StoreButtonsManager()
  {
    // Each store button stays visible only while its purchase is not owned: the unlock-all-levels
    // button hides once the unlocked count equals the total, and the three flag buttons hide once
    // their flag is nonzero.
    economyUI.removeAdsButton.SetActive(!ConsoliGSSUtills.areAdsRemoved());
    economyUI.unlockAllLevelsButton.SetActive(!(Constants.GetUnlockedLevels() == Constants.GetTotalLevels()));
    economyUI.unlockEverythingButton.SetActive(Constants.GetUnlockEverything() == 0);
    economyUI.unlimitedArrowsButton.SetActive(Constants.GetUnlimitedArrows() == 0);
    economyUI.unlimitedHealthButton.SetActive(Constants.GetUnlimitedHealth() == 0);
  }

  /// <summary>
  /// Refreshes the level card data.
  /// </summary>
	public void RefreshLevelCardData ()
  {
    //Initial assignment of some variables.
    unlockedLevels = Constants.GetUnlockedLevels();
    // The chapter count saved before this pass; chapters below it stay unlocked even if their star
    // condition no longer holds.
    int oldChapters = Constants.GetUnlockedChapters();
    int currentChapterStars;

    // Reset so the loop below counts unlocked chapters from scratch instead of adding to the
    // previous total.
    unlockedChapters = 0;

	//Level card data processing.
    for(int i = 0 ; i < levelCards.Length ; i++)
    {
      // All cards must be refreshed before the chapter loop, because chapter star totals are
      // summed from starsEarned on the cards; SetLevelCard also reads unlockedLevels, which is why
      // it is assigned above.
      SetLevelCard(i);      
    }
		
    //Chapter selection data processing.
		for(int j = 0 ; j < chaptersList.Length ; j++)
		{
      // Coming-soon chapters are skipped entirely, so they keep their stars and unlocked state and
      // add nothing to unlockedChapters.
      if(!chaptersList[j].isComingSoon)
      {
        currentChapterStars = 0;
        // Sums the six cards of chapter j; for j = 2 this reads cards 12 to 17.
        for(int k = j*6 ; k < (j*6)+6 ; k++)
        {
          currentChapterStars += levelCards[k].starsEarned;
        }

        chaptersList[j].starsEarned = currentChapterStars;
        Constants.SetChapterEarnedStars(j,currentChapterStars);
        
        // Chapter 0 is judged by its own stars, so a starsRequired of 0 unlocks it at once; later
        // chapters are judged by the previous chapter's stars.
        if(j == 0)
        {
          chaptersList[j].chapterUnlocked = currentChapterStars >= chaptersList[j].starsRequired; 
        }
        else
        {
          // A chapter at or past the old saved count unlocks only if the previous chapter earned
          // enough stars and it is flagged readyToUnlock; for example, with oldChapters 1, chapter
          // 1 needs chapter 0's stars and the flag, and stays locked until both hold.
          if(j >= oldChapters)
          {
            chaptersList[j].chapterUnlocked = (chaptersList[j-1].starsEarned >= chaptersList[j].starsRequired) && chaptersList[j].readyToUnlock == true;
          }
          else
          {
            chaptersList[j].chapterUnlocked = true;
          }
        }
        // Counts unlocked chapters in array order; unlocked chapters are expected to come first,
        // since OpenLevelSelectionScene treats the count minus one as the index of the last one.
        unlockedChapters += chaptersList[j].chapterUnlocked == true ? 1 : 0;
      }
    }

    // Saved so the next call uses this count as oldChapters, which keeps chapters unlocked once
    // they have been reached.
    Constants.SetUnlockedChapters(unlockedChapters);

  }

  /// <summary>
  /// Resets the level selection UI.
  /// </summary>
  void ResetLevelSelection ()
  {
    // Only chapter 0 is left active at full scale, undoing any earlier chapter animations before
    // OpenLevelSelectionScene steps forward again.
    for( int i = 0 ; i < chaptersList.Length ; i++)
    {
      // The component lists below include inactive children, since GetComponentsInChildren is
      // called without its include-inactive flag only on objects that are active or are being read
      // for their components.
      chaptersList[i].gameObject.SetActive(i == 0);
      chaptersList[i].transform.localScale = Vector3.one;
      var imagesArray = chaptersList[i].transform.GetComponentsInChildren<Image>();
      var textArray = chaptersList[i].transform.GetComponentsInChildren<Text>();
      for(int j = 0 ; j < imagesArray.Length ; j++)
      {
        // Restores each image to full opacity while keeping its RGB; text, by contrast, is forced
        // to plain white.
        Color imageColor = imagesArray[j].color;
        imageColor.a = 1f;
        imagesArray[j].color = imageColor;
      }
      for(int j = 0 ; j < textArray.Length ; j++)
      {
        textArray[j].color = Color.white;
      }
    }
  }

  /// <summary>
  /// Opens the level selection scene.
  /// </summary>
	public void OpenLevelSelectionScene()
  {

    CustomAnalytics.logDesignEvent("User entered level selection");

    // Make chapters ready to unlock if it had been cleared from popup i.e. a popup was opened and ignored.
    for(int i = 0 ; i < chaptersList.Length ; i++)
    {
      // Reloads readyToUnlock from the saved flag (1 means ready), so a chapter whose unlock popup
      // was dismissed still counts as ready when RefreshLevelCardData runs next.
      chaptersList[i].readyToUnlock = Constants.GetChapterReadyToUnlock(i) == 1;
    }

    // Reset the level selection UI
		ResetLevelSelection();
		
    // Update the chapters accordingly next time user enters so that the earlier chapters don't unlock on every level complete operation.
		if(unlockedChapters > 1)
		{
			// Starts from chapter 0 and calls NextChapter once per extra unlocked chapter, so the
			// chapter animation plays its way to the last unlocked one; with 3 unlocked chapters
			// it runs twice, ending at index 2.
			currentChapter = 0;
			for(int i = 0 ; i < unlockedChapters-1 ; i++)
			{
				NextChapter();
			}
		}
		
		// Set again after the loop, so the end state is the last unlocked chapter even if
		// unlockedChapters is 1 and the loop did not run; the steps below index with it, so they
		// rely on at least one unlocked chapter.
		currentChapter = unlockedChapters-1;
		
    // Refresh chapter data. 
    UpdateChapterData(currentChapter);

    // Show the chapter navigation buttons accordingly.
    economyUI.NextChapterButton.SetActive(!(currentChapter == chaptersList.Length - 1));
    // The previous arrow hides on the first chapter and the next arrow hides on the last, which is
    // what keeps NextChapter and PreviousChapter inside the array.
    economyUI.PreviousChapterButton.SetActive(!(currentChapter == 0));

    // After the lock overlays are dimmed, the next card highlighted is the last unlocked level,
    // capped to the last card of the current chapter, or the last card overall once every level is
    // unlocked. With 18 cards and chapter 1, unlockedLevels 8 gives card 7; unlockedLevels 14
    // gives 12 - 1 = 11; unlockedLevels 18 gives 17.
    UpdateLevelCardBG();
    
    // Highlights the current available level from previous mission. 
    ChangeLevelCard(unlockedLevels < levelCards.Length ? ((currentChapter+1)*6) > unlockedLevels-1 ? unlockedLevels-1 : ((currentChapter+1)*6) - 1 : levelCards.Length - 1);
  }

  /// <summary>
  /// Refreshes Data of the level cards.
  /// </summary>
  /// <param name="index">Index of level card.</param>
  void SetLevelCard (int index)
  {
    // A card is filled from saved values: earned stars, a status flag and three objective flags,
    // each flag true only when the stored value is 1.
    levelCards[index].starsEarned = Constants.GetLevelCardEarnedStars(index);
    levelCards[index].levelStatus = Constants.GetLevelCardLevelStatus(index) == 1;
    levelCards[index].oneStarLevelObjectiveStatus = Constants.GetLevelObjectiveNumberStatus(index,0) == 1;
    levelCards[index].twoStarLevelObjectiveStatus = Constants.GetLevelObjectiveNumberStatus(index,1) == 1;
    levelCards[index].threeStarLevelObjectiveStatus = Constants.GetLevelObjectiveNumberStatus(index,2) == 1;

    // Builds the label from the card index: index 8 gives chapter 8 / 6 + 1 = 2, slot 8 % 6 + 1 =
    // 3 and mission 9, so "2-3 MISSION 9".
    levelCards[index].levelLabel = (((index / 6) + 1).ToString() + "-" + ((index % 6) + 1).ToString() + " Mission " + (index+1).ToString()).ToUpper();
    // Locates the card in the scene by position: chapter index / 6, under that chapter object's
    // first child, at slot index % 6; the prefab must keep this child order.
    levelCards[index].LevelCardObject = chaptersList[index/6].chapterObject.transform.GetChild(0).GetChild(index%6).transform;

    // Child 0 of the card is the status badge and child 1 holds the three star images in order.
    levelCards[index].levelStatusImage = levelCards[index].LevelCardObject.GetChild(0).GetComponent<Image>();
    levelCards[index].firstStarImage = levelCards[index].LevelCardObject.GetChild(1).GetChild(0).GetComponent<Image>();
    levelCards[index].secondStarImage = levelCards[index].LevelCardObject.GetChild(1).GetChild(1).GetComponent<Image>();
    levelCards[index].thirdStarImage = levelCards[index].LevelCardObject.GetChild(1).GetChild(2).GetComponent<Image>();
    
    // The badge shows only for levels that have a later unlocked level; with unlockedLevels 5,
    // cards 0 to 3 show it and card 4, the newest playable level, does not.
    levelCards[index].levelStatusImage.gameObject.SetActive(index+1 < unlockedLevels);
    // Child 3 is the lock overlay, shown for every card at or past unlockedLevels; with
    // unlockedLevels 5, cards 5 and up are locked.
    levelCards[index].LevelCardObject.transform.GetChild(3).gameObject.SetActive(index >= unlockedLevels);

    levelCards[index].levelStatusImage.sprite = levelCards[index].levelStatus ? economyUI.threeStarCompletedLevelStatusSprite : economyUI.lessThanThreeStarCompletedLevelStatusSprite;
    // Each star lights once starsEarned passes its position: 2 stars fill the first and second and
    // leave the third empty.
    levelCards[index].firstStarImage.sprite = levelCards[index].starsEarned > 0 ? economyUI.levelCardFilledStarSprite : economyUI.levelCardEmptyStarSprite;
    levelCards[index].secondStarImage.sprite = levelCards[index].starsEarned > 1 ? economyUI.levelCardFilledStarSprite : economyUI.levelCardEmptyStarSprite;
    levelCards[index].thirdStarImage.sprite = levelCards[index].starsEarned > 2 ? economyUI.levelCardFilledStarSprite : economyUI.levelCardEmptyStarSprite;

    // Resized after the sprite swap, since filled and empty sprites may differ in size.
    levelCards[index].levelStatusImage.SetNativeSize();
    levelCards[index].firstStarImage.SetNativeSize();
    levelCards[index].secondStarImage.SetNativeSize();
    levelCards[index].thirdStarImage.SetNativeSize();
  }

  /// <summary>
  /// Level sidebar data refresher.
  /// </summary>
	public void LevelSideBarDataRefresher()
	{
		// Reads currentLevel, so ChangeLevelCard must have set the selected card first.
		RefreshStarTexts();
		economyUI.levelLabelText.text = levelCards[currentLevel].levelLabel;
		economyUI.levelObjectiveDescriptionText.text = levelCards[currentLevel].levelMainObjective.ToUpper();
		economyUI.levelCashRewardsText.text = levelCards[currentLevel].cashReward.ToString().ToUpper();
		economyUI.levelGoldRewardsText.text = levelCards[currentLevel].goldReward.ToString().ToUpper();
		economyUI.userLevelRewardsText.text = levelCards[currentLevel].userLevelReward.ToString().ToUpper();
		// A locked level can still be shown in the side bar, but only indices below unlockedLevels
		// can be played.
		economyUI.levelSelectionPlayButton.interactable = (currentLevel < unlockedLevels);
	}

  /// <summary>
  /// Refreshes the data of the weapon UI.
  /// </summary>
	public void DataRefreshManager ()
  {
    // Re-reads the saved balances and weapon state each call, so any earlier writes through
    // Constants show up here and the cached fields match them afterwards.
    currentCash = Constants.GetCoins();
    currentGoldCoins = Constants.GetGold();

    currentEquippedBow = Constants.GetCurrentWeapon();

    playerData.userLevel = Constants.GetUserLevel();
    playerData.userLevelProgress = Constants.GetUserLevelProgress();
    
    // Weapon data is reloaded before the UI managers run, because they read isUnlocked and
    // currentUpgrade from these arrays.
    UpdateBowPlayerPrefs();
    UpdateArrowPlayerPrefs();

    // Only the visible weapon panel is redrawn; the bow panel is chosen while it is active in the
    // hierarchy, and the arrow panel otherwise.
    if(economyUI.bowEconomyUI.activeInHierarchy)
    {
      bowUIManager();
    }
    else
    {
      arrowUIManager();
    }

    economyUI.CashText.text = currentCash.ToString();
    economyUI.GoldCoinsText.text = currentGoldCoins.ToString();

    economyUI.userLevelText.text = "XP" + "   " + playerData.userLevel.ToString();
    
    // The level table is indexed from level 1, so userLevel must be at least 1; with 150 progress
    // and 300 points needed, the bar fills halfway.
    economyUI.userLevelProgress.fillAmount = (float)playerData.userLevelProgress / (float)Constants.USER_POINTS_PER_LEVEL_ARRAY[playerData.userLevel-1];
    // Reads the power values from TimeManagement.instance, which must exist before any refresh
    // runs.
    economyUI.userPowerFiller.fillAmount = (float)TimeManagement.instance.currentUserPower / (float)TimeManagement.instance.maxUserPower;
    economyUI.userPowerBatteryText.text = TimeManagement.instance.currentUserPower.ToString();
  }

  /// <summary>
  /// Loads the next chapter.
  /// </summary>
  public void NextChapter()
  {
    // The click sound is optional; navigation still works when no SoundManager instance is
    // present.
    if (SoundManager.instance != null)
    {
      SoundManager.instance.buttonClickSound();
    }
		// Animation is started with the old and new indices before currentChapter changes, so Menu
		// knows which chapter to move out.
		Menu.instance.AnimateChapters(currentChapter,currentChapter+1);
    currentChapter++;
    UpdateChapterData(currentChapter);
    // Button visibility is recomputed after each step so the ends of chaptersList cannot be passed
    // through these buttons.
    economyUI.NextChapterButton.SetActive(!(currentChapter == chaptersList.Length-1));
    economyUI.PreviousChapterButton.SetActive(!(currentChapter == 0));
  }

  /// <summary>
  /// Loads the previous chapter.
  /// </summary>
  public void PreviousChapter()
  {
    if (SoundManager.instance != null)
    {
      SoundManager.instance.buttonClickSound(); 
    }
		// Mirrors NextChapter with the index going down by one.
		Menu.instance.AnimateChapters(currentChapter,currentChapter-1);
    currentChapter--;
    UpdateChapterData(currentChapter);
    economyUI.NextChapterButton.SetActive(!(currentChapter == chaptersList.Length-1));
    economyUI.PreviousChapterButton.SetActive(!(currentChapter == 0));
  }

  /// <summary>
  /// Updates the chapter data.
  /// </summary>
  /// <param name="index">Index of chapter to update.</param>
  void UpdateChapterData(int index)
  {
    // Chapter numbers are shown counting from 1 while the index counts from 0.
    economyUI.chapterTitleText.text = "Chapter " + (index+1).ToString();
    economyUI.chapterEarnedStarsText.text = chaptersList[index].starsEarned.ToString();
		
    // The locked overlay is shown whenever the chapter is not unlocked; its first child's Text
    // carries the message.
    chaptersList[index].chapterLockedUIObject.SetActive(!chaptersList[index].chapterUnlocked);

    if(!chaptersList[index].isComingSoon)
    {
      // The star-requirement message is written for every locked-looking chapter except the one
      // Constants reports as the next chapter, whose overlay text is left as it was.
      if(index != Constants.GetNextChapter())
      {
        chaptersList[index].chapterLockedUIObject.transform.GetChild(0).GetComponent<Text>().text = "UNLOCK THIS CHAPTER BY EARNING ATLEAST "+chaptersList[index].starsRequired.ToString()+" STARS IN THE PREVIOUS CHAPTER.";
      }
    }
    else
    {
      // Coming-soon chapters always get the fixed message, whatever their unlocked state.
      chaptersList[index].chapterLockedUIObject.transform.GetChild(0).GetComponent<Text>().text = "MORE LEVELS COMING SOON.";
    }

  }

  /// <summary>
  /// Updates data of the bow economy .
  /// </summary>
  void UpdateBowPlayerPrefs()
  {
    for (int i = 0; i < bowEconomy.Length; i++)
    {
      // Lock status is true only when the saved value is 1; currentUpgrade is the saved
      // next-upgrade index for that bow.
      bowEconomy[i].isUnlocked = Constants.GetWeaponLockStatus(0, i) == 1;
      bowEconomy[i].currentUpgrade = Constants.GetWeaponNextUpgrade(0, i);
    }
  }

  /// <summary>
  /// Update data of the arrows economy.
  /// </summary>
  void UpdateArrowPlayerPrefs()
  {
    for (int i = 0; i < arrowEconomy.Length; i++)
    {
      // Same as the bow pass but with weapon category 1.
      arrowEconomy[i].isUnlocked = Constants.GetWeaponLockStatus(1, i) == 1;
      arrowEconomy[i].currentUpgrade = Constants.GetWeaponNextUpgrade(1, i);
    }
  }

  /// <summary>
  /// Refreshes the graphics of the level cards.
  /// </summary>
	void UpdateLevelCardBG()
  {
    for (int i = 0; i < levelCards.Length; i++)
    {
      // Sets every card's lock overlay (child 3) to half opacity, keeping its colour.
      Image imToEdit = levelCards[i].LevelCardObject.transform.GetChild(3).GetComponent<Image>();
      Color colorValues = imToEdit.color;
      colorValues.a = 0.5f;
      imToEdit.color = colorValues;
    }
  }

  /// <summary>
  /// Changes the level card.
  /// </summary>
  /// <param name="cardID">Card I.</param>
  public void ChangeLevelCard(int cardID)
  {
    if (SoundManager.instance != null)
    {
      SoundManager.instance.buttonClickSound();
      SoundManager.instance.WhooshSound(false);
    }
    // Child 2 of a card's own transform is its highlight marker: the old card's is turned off
    // before currentLevel changes and the new card's turned on after, so only one card is
    // highlighted.
    levelCards[currentLevel].transform.GetChild(2).gameObject.SetActive(false);
    currentLevel = cardID;
    levelCards[currentLevel].transform.GetChild(2).gameObject.SetActive(true);
		Menu.instance.AnimateSideBar(economyUI.levelSelectionSideBar,3);
  }

  /// <summary>
  /// Loads the next bow in economy UI.
  /// </summary>
  public void NextBow()
  {
    if (SoundManager.instance != null)
    {
      SoundManager.instance.buttonClickSound();
    }
    // No bounds check here; the next and previous bow buttons are hidden at the ends by ChangeBow.
    ChangeBow(currentBow+1);
  }

  /// <summary>
  /// Loads the previous bow in economy UI.
  /// </summary>
  public void PreviousBow()
  {
    if (SoundManager.instance != null)
    {
      SoundManager.instance.buttonClickSound();
    }
    ChangeBow(currentBow-1);
  }

  /// <summary>
  /// Loads the bow in economy UI according to its index.
  /// </summary>
  /// <param name="bowID">Bow I.</param>
  public void ChangeBow(int bowID)
  {
    // The analytics event counts bows from 1.
    CustomAnalytics.logDesignEvent("User entered upgrades (bow number: " + (bowID+1).ToString()+")");
    if (SoundManager.instance != null)
    {
      SoundManager.instance.buttonClickSound();
    }
    // Set before the button and model updates below, which all read currentBow; prices and stat
    // bars are not redrawn here but by bowUIManager through DataRefreshManager.
    currentBow = bowID;
    // With 4 bows, index 3 hides the next button and index 0 hides the previous one.
    economyUI.NextBowButton.SetActive((currentBow < bowEconomy.Length-1));
    economyUI.PreviousBowButton.SetActive((currentBow > 0));
		Menu.instance.AnimateSideBar(economyUI.upgradeSideBar,1);

    economyUI.bowButtons.SetActive(true);
    economyUI.bowNameText.gameObject.SetActive(true);
    economyUI.arrowButtons.SetActive(false);

    // Shows only the selected bow model; the parent is then activated so the model is visible, and
    // the arrow preview parent is hidden.
    BowManagement();
    //Make the bow 3D View to be always active.
    if(!bowEconomy[currentBow].bowObject.transform.parent.gameObject.activeInHierarchy)
    {
      bowEconomy[currentBow].bowObject.transform.parent.gameObject.SetActive(true);
    }

    //Make the arrow 3D view to be inactive.
    if(arrowEconomy[currentArrow].arrowObject.transform.parent.gameObject.activeInHierarchy)
    {
      arrowEconomy[currentArrow].arrowObject.transform.parent.gameObject.SetActive(false);
    }

    //Activate equip button only if the weapon is unlocked and is not the current equipped bow.
    economyUI.equipButton.gameObject.SetActive(bowEconomy[currentBow].isUnlocked && currentBow != currentEquippedBow);

    //Activate the bow status text only if the weapon is not unlocked or is the current equipped bow.
    economyUI.bowStatusText.gameObject.SetActive(!bowEconomy[currentBow].isUnlocked || currentBow == currentEquippedBow);
  }

  /// <summary>
  /// Manages the bows in the economy UI.
  /// </summary>
  void BowManagement()
  {
    for (int i = 0; i < bowEconomy.Length; i++)
    {
      // Exactly one bow model stays active, the one at currentBow.
      bowEconomy[i].bowObject.SetActive(i == currentBow);
    }
  }

  /// <summary>
  /// Manages the arrows in the economy UI.
  /// </summary>
  void ArrowManagement()
  {
    for (int i = 0; i < arrowEconomy.Length; i++)
    {
      // Exactly one arrow model stays active, the one at currentArrow.
      arrowEconomy[i].arrowObject.SetActive(i == currentArrow);
    }
  }

  /// <summary>
  /// Loads the arrow in economy UI according to its index.
  /// </summary>
  /// <param name="arrowID">Arrow I.</param>
  public void ChangeArrow(int arrowID)
  {
    if (SoundManager.instance != null)
    {
      SoundManager.instance.buttonClickSound();
    }
    // Unlike ChangeBow, no navigation buttons, equip button or analytics are handled for arrows.
    currentArrow = arrowID;
		Menu.instance.AnimateSideBar(economyUI.upgradeSideBar,2);
    // Bow controls and the bow name are hidden so only arrow controls are shown.
    economyUI.arrowButtons.SetActive(true);
    economyUI.bowButtons.SetActive(false);
    economyUI.bowNameText.gameObject.SetActive(false);
    
    ArrowManagement();
    
    //Make the arrow 3D View to be always active.
    if(!arrowEconomy[currentArrow].arrowObject.transform.parent.gameObject.activeInHierarchy)
    {
      arrowEconomy[currentArrow].arrowObject.transform.parent.gameObject.SetActive(true);
    }

    //Make the bow 3D view to be inactive.
    if(bowEconomy[currentBow].bowObject.transform.parent.gameObject.activeInHierarchy)
    {
      bowEconomy[currentBow].bowObject.transform.parent.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Manages the bows in the economy UI.
  /// </summary>
	void BowObjectHelper()
  {
    for (int i = 0; i < bowEconomy.Length; i++)
    {
      // Same activation rule as BowManagement; called at the end of bowUIManager.
      bowEconomy[i].bowObject.SetActive(i == currentBow);
    }
  }

  /// <summary>
  /// Manages the arrows in the economy UI.
  /// </summary>
	void ArrowObjectHelper()
  {
    for (int i = 0; i < arrowEconomy.Length; i++)
    {
      arrowEconomy[i].arrowObject.SetActive(i == currentArrow);
    }
  }

  /// <summary>
  /// Loads data and UI elements for bows.
  /// </summary>
  public void EnableBow()
  {
    // The arrow panel is hidden before the bow panel is shown, so DataRefreshManager, which checks
    // which panel is active, will then redraw bows.
    economyUI.arrowEconomyUI.SetActive(false);
    economyUI.bowEconomyUI.SetActive(true);
    economyUI.weaponBowImage.sprite = economyUI.weaponBowOnSprite;
		economyUI.weaponArrowImage.sprite = economyUI.weaponArrowOffSprite;
		// Always opens on the first bow rather than the last one viewed.
		ChangeBow(0);
  }

  /// <summary>
  /// Loads data and UI elements for arrows.
  /// </summary>
	public void EnableArrow()
  {
    economyUI.bowEconomyUI.SetActive(false);
    economyUI.arrowEconomyUI.SetActive(true);
    economyUI.weaponBowImage.sprite = economyUI.weaponBowOffSprite;
		economyUI.weaponArrowImage.sprite = economyUI.weaponArrowOnSprite;
		ChangeArrow(0);
  }

  /// <summary>
  /// UI Refresher for the bows.
  /// </summary>
  public void bowUIManager()
  {
    // nextUpgrade is clamped to the last upgrade once the saved index reaches it: with 4 upgrades,
    // a saved index of 3 or 5 gives 3, while 2 stays 2; with no upgrades it becomes -1, which the
    // branch below treats as none.
    nextUpgrade = bowEconomy[currentBow].currentUpgrade;
    if(nextUpgrade+1 >= bowEconomy[currentBow].upgrades.Length)
    {
      nextUpgrade = bowEconomy[currentBow].upgrades.Length-1;
    }
    // Stats are scaled so that 1000 fills a bar: an attack of 400 gives 0.4.
    economyUI.bowAttackFiller.fillAmount = bowEconomy[currentBow].attack / 1000f;
    economyUI.bowConvergentFiller.fillAmount = bowEconomy[currentBow].convergent / 1000f;
    economyUI.bowSpeedFiller.fillAmount = bowEconomy[currentBow].speed / 1000f;
    economyUI.bowStabilityFiller.fillAmount = bowEconomy[currentBow].stability / 1000f;
    // Power is used as a fill amount directly, so it is expected in the 0 to 1 range.
    economyUI.bowPowerFiller.fillAmount = bowEconomy[currentBow].power;

    economyUI.bowUnlockPriceText.text = bowEconomy[currentBow].bowUnlockPrice.ToString().ToUpper();

    // The unlock button's parent holds the Button; it is interactable only when cash covers the
    // price and hidden once the bow is unlocked.
    economyUI.bowUnlockPriceText.transform.parent.GetComponent<Button>().interactable = (currentCash >= bowEconomy[currentBow].bowUnlockPrice);

    economyUI.bowUnlockPriceText.transform.parent.gameObject.SetActive(!bowEconomy[currentBow].isUnlocked);
    economyUI.bowLockImage.SetActive(!bowEconomy[currentBow].isUnlocked);

    // The preview adds the same upgradeAmount to each stat: attack 400 and amount 100 give a
    // preview of 0.5 against a current bar of 0.4.
    if(nextUpgrade >= 0)
    {
      economyUI.bowUpgradeText.text = bowEconomy[currentBow].upgrades[nextUpgrade].upgradeCost.ToString().ToUpper();
      economyUI.bowUpgradeText.transform.parent.GetComponent<Button>().interactable = (currentCash >= bowEconomy[currentBow].upgrades[nextUpgrade].upgradeCost);
      economyUI.bowAttackUpgradeFiller.fillAmount = (bowEconomy[currentBow].upgrades[nextUpgrade].upgradeAmount+bowEconomy[currentBow].attack)/1000f;
      economyUI.bowConvergentUpgradeFiller.fillAmount = (bowEconomy[currentBow].convergent+bowEconomy[currentBow].upgrades[nextUpgrade].upgradeAmount)/1000f;
      economyUI.bowSpeedUpgradeFiller.fillAmount = (bowEconomy[currentBow].speed + bowEconomy[currentBow].upgrades[nextUpgrade].upgradeAmount)/1000f;
      economyUI.bowStabilityUpgradeFiller.fillAmount = (bowEconomy[currentBow].stability + bowEconomy[currentBow].upgrades[nextUpgrade].upgradeAmount)/1000f;
    }
    else
    {
      economyUI.bowAttackUpgradeFiller.fillAmount = 0f;
      economyUI.bowConvergentUpgradeFiller.fillAmount = 0f;
      economyUI.bowSpeedUpgradeFiller.fillAmount = 0f;
      economyUI.bowStabilityUpgradeFiller.fillAmount = 0f;
    }

    // The upgrade button shows only for an unlocked bow that has an upgrade entry.
    economyUI.bowUpgradeText.transform.parent.gameObject.SetActive(bowEconomy[currentBow].isUnlocked && nextUpgrade >= 0);

    economyUI.bowNameText.text = bowEconomy[currentBow].WeaponName.ToUpper();

    // Status reads EQUIPPED for the equipped bow, BUY IT NOW for a locked one, and stays empty for
    // an unlocked bow that is not equipped.
    string bowStatusString = String.Empty;
    if(bowEconomy[currentBow].isUnlocked)
    {
      if(currentBow == currentEquippedBow)
      {
        bowStatusString = "Equipped";
      }
    }
    else
    {
      bowStatusString = "Buy It Now";
    }

    economyUI.bowStatusText.text = bowStatusString.ToUpper();

    //Activate the bow 3D model according to the dataline.
    BowObjectHelper();
  }

  /// <summary>
  /// UI manager for the arrows.
  /// </summary>
  public void arrowUIManager()
  {
    // Clamped only when the saved index is past the end; arrows have no check for an empty
    // upgrades array, so each arrow needs at least one upgrade.
    nextUpgrade = arrowEconomy[currentArrow].currentUpgrade;
    if(nextUpgrade >= arrowEconomy[currentArrow].upgrades.Length)
    {
      nextUpgrade = arrowEconomy[currentArrow].upgrades.Length-1;
    }

    // Same 1000 scale as the bow stats.
    economyUI.arrowAttackFiller.fillAmount = arrowEconomy[currentArrow].attack / 1000f;
    economyUI.arrowCriticalFiller.fillAmount = arrowEconomy[currentArrow].critical / 1000f;

    economyUI.arrowUnlockPriceText.text = arrowEconomy[currentArrow].arrowPrice.ToString();

    // Cost and preview come from the clamped upgrade index, so a fully upgraded arrow keeps
    // showing its last upgrade.
    economyUI.arrowUpgradeText.text = arrowEconomy[currentArrow].upgrades[nextUpgrade].upgradeCost.ToString();

    economyUI.arrowAttackUpgradeFiller.fillAmount = (arrowEconomy[currentArrow].attack + arrowEconomy[currentArrow].upgrades[nextUpgrade].upgradeAmount)/1000f;

    economyUI.arrowCriticalUpgradeFiller.fillAmount = (arrowEconomy[currentArrow].critical + arrowEconomy[currentArrow].upgrades[nextUpgrade].upgradeAmount)/1000f;

    economyUI.arrowNameText.text = arrowEconomy[currentArrow].WeaponName;

    // Empty for an owned arrow and BUY IT NOW otherwise; arrows have no equipped state here.
    economyUI.arrowStatusText.text = arrowEconomy[currentArrow].isUnlocked ? string.Empty : "Buy It Now";

    economyUI.arrowDescriptionHeadingText.text = arrowEconomy[currentArrow].WeaponDescriptionHeading;

    economyUI.arrowDescriptionText.text = arrowEconomy[currentArrow].WeaponDescription;

    //Activate the arrow 3D model according to the dataline.
    ArrowObjectHelper();
  }

  /// <summary>
  /// Shows the shine effect.
  /// </summary>
  IEnumerator ShowShine()
  {
    // Shows the shine effect for 0.35 seconds of scaled time, then hides it again.
    economyUI.weaponShineEffect.SetActive(true);
    yield return new WaitForSeconds(0.35f);
    economyUI.weaponShineEffect.SetActive(false);
  }

  /// <summary>
  /// Function used to buy the arrow.
  /// </summary>
  public void BuyArrow()
  {
    // The unlock sound plays whether or not the purchase goes through.
    if (SoundManager.instance != null)
    {
      SoundManager.instance.WeaponUnlockSound(false);
    }
    // Nothing happens when cash is short; the unlock button is already non-interactable in that
    // case.
    if(currentCash >= arrowEconomy[currentArrow].arrowPrice)
    {
      arrowEconomy[currentArrow].isUnlocked = true;
      Constants.SetArrow(currentArrow,1);
      // The new balance is written before DataRefreshManager, so the refresh reads it back into
      // currentCash; with 500 cash and a 300 price, 200 is stored.
      Constants.SetCoins(currentCash - arrowEconomy[currentArrow].arrowPrice);
      Constants.SetWeaponLockStatus(1,currentArrow,1);
      // Refreshes stats and balances, then ChangeArrow redraws the arrow view on the same arrow.
      DataRefreshManager();
      ChangeArrow(currentArrow);
      StartCoroutine(ShowShine());
    }			
  }

  /// <summary>
  /// Function used to buy the bow.
  /// </summary>
  public void BuyBow()
  {
    if (SoundManager.instance != null)
    {
      SoundManager.instance.WeaponUnlockSound(false);
    }
    // Same order as BuyArrow: flags and balance are saved through Constants, then
    // DataRefreshManager rereads them before ChangeBow redraws the view.
    if(currentCash >= bowEconomy[currentBow].bowUnlockPrice)
    {
      bowEconomy[currentBow].isUnlocked = true;
      Constants.SetBow(currentBow,1);
      // With 1200 cash and an 800 price, 400 is stored.
      Constants.SetCoins(currentCash - bowEconomy[currentBow].bowUnlockPrice);
      Constants.SetWeaponLockStatus(0,currentBow,1);
      DataRefreshManager();
      ChangeBow(currentBow);
      StartCoroutine(ShowShine());
    }    
  }

  /// <summary>
  /// Function used to buy the upgrades of the bow
  /// </summary>
  public void BuyBowUpgrade () {
    if (SoundManager.instance != null)
    {
      SoundManager.instance.WeaponUnlockSound(false);
    }
    // The cost comes from nextUpgrade, which bowUIManager set; it must have run for this bow last,
    // because the arrow UI overwrites the same field.
    if(currentCash >= bowEconomy[currentBow].upgrades[nextUpgrade].upgradeCost)
    {
      // The refresh here reloads currentUpgrade from the saved value, so the increment below
      // builds on that saved index, not on any unsaved change.
      Constants.SetCoins(currentCash - bowEconomy[currentBow].upgrades[nextUpgrade].upgradeCost);
      DataRefreshManager();
      // Raises the saved next-upgrade index by one: an index of 2 becomes 3 and is stored for
      // weapon category 0.
      bowEconomy[currentBow].currentUpgrade += 1;
      Constants.SetWeaponNextUpgrade(0,currentBow,bowEconomy[currentBow].currentUpgrade);
      ChangeBow(currentBow);
      StartCoroutine(ShowShine());
    }
  }

  /// <summary>
  /// Function used to buy the upgrades for the arrow.
  /// </summary>
  public void BuyArrowUpgrade () {
    if (SoundManager.instance != null)
    {
      SoundManager.instance.WeaponUnlockSound(false);
    }
    // Same steps as BuyBowUpgrade for the current arrow, relying on arrowUIManager having set
    // nextUpgrade.
    if(currentCash >= arrowEconomy[currentArrow].upgrades[nextUpgrade].upgradeCost)
    {
      Constants.SetCoins(currentCash - arrowEconomy[currentArrow].upgrades[nextUpgrade].upgradeCost);
      DataRefreshManager();
      arrowEconomy[currentArrow].currentUpgrade += 1;
      Constants.SetWeaponNextUpgrade(1,currentArrow,arrowEconomy[currentArrow].currentUpgrade);
      ChangeArrow(currentArrow);
      StartCoroutine(ShowShine());
    }
  }

  /// <summary>
  /// Function to refreshes the stars of the level card to display on UI.
  /// </summary>
  void RefreshStarTexts()
  {

    // Each objective line is built from the card's amount and category, so a 80 accuracy objective
    // reads HIT ACCURACY ABOVE 80%.
    economyUI.oneStarLevelObjectiveText.text = TranslateObjectiveCategory(levelCards[currentLevel].oneStarObjectiveAmount,levelCards[currentLevel].oneStarObjective).ToUpper();
    economyUI.twoStarLevelObjectiveText.text = TranslateObjectiveCategory(levelCards[currentLevel].twoStarObjectiveAmount,levelCards[currentLevel].twoStarObjective).ToUpper();
    economyUI.threeStarLevelObjectiveText.text = TranslateObjectiveCategory(levelCards[currentLevel].threeStarObjectiveAmount,levelCards[currentLevel].threeStarObjective).ToUpper();

    // Completed objectives get the filled star and the completed colour, and unfinished ones the
    // empty star and incomplete colour.
    economyUI.oneStarLevelObjectiveImage.sprite = levelCards[currentLevel].oneStarLevelObjectiveStatus ? economyUI.levelObjectiveFilledStarSprite : economyUI.levelObjectiveEmptyStarSprite;
    economyUI.twoStarLevelObjectiveImage.sprite = levelCards[currentLevel].twoStarLevelObjectiveStatus ? economyUI.levelObjectiveFilledStarSprite : economyUI.levelObjectiveEmptyStarSprite;
    economyUI.threeStarLevelObjectiveImage.sprite = levelCards[currentLevel].threeStarLevelObjectiveStatus ? economyUI.levelObjectiveFilledStarSprite : economyUI.levelObjectiveEmptyStarSprite;

    economyUI.oneStarLevelObjectiveText.color = levelCards[currentLevel].oneStarLevelObjectiveStatus ? economyUI.levelObjectiveCompletedColor : economyUI.levelObjectiveIncompleteColor;
    economyUI.twoStarLevelObjectiveText.color = levelCards[currentLevel].twoStarLevelObjectiveStatus ? economyUI.levelObjectiveCompletedColor : economyUI.levelObjectiveIncompleteColor;
    economyUI.threeStarLevelObjectiveText.color = levelCards[currentLevel].threeStarLevelObjectiveStatus ? economyUI.levelObjectiveCompletedColor : economyUI.levelObjectiveIncompleteColor;

    economyUI.oneStarLevelObjectiveImage.SetNativeSize();
    economyUI.twoStarLevelObjectiveImage.SetNativeSize();
    economyUI.threeStarLevelObjectiveImage.SetNativeSize();
  }

  /// <summary>
  /// Translates the objective category to text to show in the UI.
  /// </summary>
  /// <returns>The objective category.</returns>
  /// <param name="amount">Amount.</param>
  /// <param name="category">Category.</param>
  public string TranslateObjectiveCategory (int amount, Objective.ObjectiveCategory category)
  {
    // An unlisted category leaves this empty, so the method returns an empty string.
    string returnString = String.Empty;
    switch(category)
    {
      case Objective.ObjectiveCategory.Accuracy:
        // "Above" is added only below 100: 80 gives HIT ACCURACY ABOVE 80%, while 100 gives HIT
        // ACCURACY 100%.
        returnString = "Hit Accuracy " + ((amount < 100 ) ? "Above " : string.Empty) + amount + "%";
      break;
      case Objective.ObjectiveCategory.Headshot:
        // Plural only above 1: 1 gives 1 HEADSHOT and 3 gives 3 HEADSHOTS.
        returnString = amount + " Headshot" + ((amount > 1) ? "s" : string.Empty);
      break;
      case Objective.ObjectiveCategory.MissionClear:
        returnString = "Clear Mission";
      break;
      case Objective.ObjectiveCategory.PlayerHP:
        returnString = "Player Health Above " + amount + "%";
      break;
      case Objective.ObjectiveCategory.Time:
        returnString = "Clear Within " + amount + " seconds";
      break;
    }
    // Every case is upper-cased here, and callers upper-case the result again.
    return returnString.ToUpper();
  }
  
  /// <summary>
  /// Adds the cash animation.
  /// </summary>
  /// <param name="cashAmount">Cash amount.</param>
  public void AddCashAnimation (int cashAmount)
  {
    // Shows the amount right away; the balance itself changes only after the animation ends in
    // CashAnimator.
    economyUI.cashToAddText.text = cashAmount.ToString();
    StartCoroutine(CashAnimator(cashAmount));
  }

  /// <summary>
  /// Animator function to animate cash add animation.
  /// </summary>
  /// <returns>The animator.</returns>
  /// <param name="cashAmount">Cash amount.</param>
	IEnumerator CashAnimator(int cashAmount)
	{
		// The wait is in real time, so it runs for the clip length even when the time scale is
		// changed.
		Menu.instance.PlayCashAnimation();

		yield return new WaitForSecondsRealtime(Menu.instance.cashAddAnimation.length);

		// The saved cash is read again after the wait and the amount added to it, so any change
		// made during the animation is kept; with 300 stored and 50 added, 350 is saved.
		Constants.SetCoins(Constants.GetCoins() + cashAmount);

		currentCash = Constants.GetCoins();
		economyUI.CashText.text = currentCash.ToString();
  }
  
  /// <summary>
  /// Adds the coins with animation.
  /// </summary>
  /// <param name="coinsAmount">Coins amount.</param>
  public void AddCoinsAnimation (int coinsAmount)
  {
    // Shows the amount at once and starts CoinsAnimator, which adds it after the coin animation.
    economyUI.goldCoinsToAddText.text = coinsAmount.ToString();
    StartCoroutine(CoinsAnimator(coinsAmount));
  }
  
  /// <summary>
  /// Animator function to animate coin add animation.
  /// </summary>
  /// <returns>The animator.</returns>
  /// <param name="coinsAmount">Coins amount.</param>
	IEnumerator CoinsAnimator(int coinsAmount)
	{
		Menu.instance.PlayCoinAnimation();

		yield return new WaitForSecondsRealtime(Menu.instance.coinAddAnimation.length);

		// Adds to the gold saved at the end of the wait, then refreshes the cached value and label
		// from it.
		Constants.SetGold(Constants.GetGold() + coinsAmount);

		currentGoldCoins = Constants.GetGold();
		economyUI.GoldCoinsText.text = currentGoldCoins.ToString();
  }

  /// <summary>
  /// Removes the handler added in OnEnable so a disabled manager is not rewarded for videos.
  /// </summary>
  void OnDisable()
  {
    ConsoliAds.onRewardedVideoAdShownEvent -= WatchVideoReward;
  }

  /// <summary>
  /// Watches the video to get the user power.
  /// </summary>
  public void WatchVideoToGetUserPower ()
  {
    if (SoundManager.instance != null)
    {
      SoundManager.instance.buttonClickSound();
    }

    // A video is offered only while power is below maximum; otherwise the full-power message plays
    // and no video is requested.
    if(TimeManagement.instance.currentUserPower < TimeManagement.instance.maxUserPower)
    {
      ConsoliGSSUtills.showRewardedVideo();
    }
    else
    {
      Menu.instance.PlayFeebackActionAnimation(Menu.instance.fullPowerString, true);
    }
  }

  /// <summary>
  /// Gets the user power to full, with the coins.
  /// </summary>
  public void GetUserPowerFull()
  {
    // Costs 32 gold for 8 power bars; with 40 gold and power below maximum, 8 gold is left. Short
    // of 32 gold, the insufficient-coins message plays whatever the power level; only with enough
    // gold and full power does the full-power message play.
    if(currentGoldCoins >= 32 && TimeManagement.instance.currentUserPower < TimeManagement.instance.maxUserPower)
    {
      Constants.SetGold(currentGoldCoins - 32);
      TimeManagement.instance.AddUserPowerBars(8,false);
      DataRefreshManager();
    }
    else if (currentGoldCoins < 32)
    {
      Menu.instance.PlayFeebackActionAnimation(Menu.instance.insufficientCoinsStrings, true);
    }
    else
    {
      Menu.instance.PlayFeebackActionAnimation(Menu.instance.fullPowerString, true);
    }
  }

  /// <summary>
  /// Gets the user power 1 bar with coins.
  /// </summary>
  public void GetUserPowerWithCoins()
  {
    // Costs 5 gold for one bar, with the same message order as GetUserPowerFull: insufficient gold
    // is reported before full power.
    if(currentGoldCoins >= 5 && TimeManagement.instance.currentUserPower < TimeManagement.instance.maxUserPower)
    {
      Constants.SetGold(currentGoldCoins - 5);
      TimeManagement.instance.AddUserPowerBars(1,false);
      DataRefreshManager();
    }
    else if (currentGoldCoins < 5)
    {
      Menu.instance.PlayFeebackActionAnimation(Menu.instance.insufficientCoinsStrings, true);
    }
    else
    {
      Menu.instance.PlayFeebackActionAnimation(Menu.instance.fullPowerString, true);
    }
  }

  /// <summary>
  /// Rewards the user power 1 bar as the video ends.
  /// </summary>
  void WatchVideoReward ()
  {
    // Runs on the rewarded-video event: grants one bar, then calls LoadRewarded on the ConsoliAds
    // instance.
    TimeManagement.instance.AddUserPowerBars(1,false);
    ConsoliAds.Instance.LoadRewarded(4);
  }

  /// <summary>
  /// Sets the current bow.
  /// </summary>
  public void SetCurrentBow()
  {
    if (SoundManager.instance != null)
    {
      SoundManager.instance.WeaponEquipSound(false);
    }

    // Saves the equipped bow index before updating the cached field, so later refreshes read the
    // same bow from Constants.
    Constants.SetCurrentWeapon(currentBow);

		currentEquippedBow = currentBow;

    // The status and equip button are set directly, giving the same result ChangeBow would show
    // for the equipped bow without redrawing the view.
    economyUI.bowStatusText.text = "EQUIPPED";
    economyUI.bowStatusText.gameObject.SetActive(true);
    economyUI.equipButton.gameObject.SetActive(false);
  }
}
