/*
 * Tests the main menu scene end to end: each test seeds saved values through Constants, starts the
 * game, drives the menu with text commands such as "click Name" and "wait seconds", and then
 * checks shown text, visibility and saved values. The commands run in order, and waits give timed
 * menu steps room to finish before a check. Restart ends a session and starts a new one on the
 * same saved data, so settings, power, cash and bonus state can be checked across sessions. Most
 * tests finish with NoErrors.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu's jobs (1 to 11) through scene 1 as the example builds it, then the rules
/// they rest on.</summary>
public class MenuTests : GameTest
{
    /// <summary>Quits as the end of input does and starts the game again on the saved data.</summary>
    void Restart()
    {
        // Quitting comes before the reset so that whatever the game saves on quitting is in place
        // when the second StartGame reads it; the scenes are then registered again on the reset
        // host.
        Play("quit");
        EngineHost.Reset();
        Scenes.Register();
        StartGame();
    }

    /// <summary>Saved power without the refill a new application version gives.</summary>
    static void SavedPower(int power)
    {
        // Saving the running version as the last seen one means the start finds no version change,
        // so the menu shows exactly the power given here.
        Constants.SetApplicationVersion(Application.version);
        Constants.SetUserPower(power);
    }

    static bool Interactable(string name)
    {
        // GetComponent returns null when the object has no Button, so a name without one fails
        // here with an exception instead of returning false.
        return Commands.Find(name).GetComponent<Button>().interactable;
    }

    static bool LockShown(int card)
    {
        // Child 3 of a level card is read as its lock; activeSelf is the object's own flag, so it
        // holds even while the card's parent is hidden.
        return Commands.Find("ChangeLevelCard " + card).transform.GetChild(3).gameObject.activeSelf;
    }

    [Fact]
    public void StartShowsTheMainMenu()
    {
        StartGame();
        // Fresh saved data: 5000 cash, 0 gold, XP level 1 and 8 power, which the refill tests
        // below show is the power cap.
        Assert.Contains(EngineHost.Lines, l => l.Contains("Playing movie Vital.mp4"));
        Assert.True(IsShown("MainMenu"));
        Assert.Equal("5000", TextOf("CashText"));
        Assert.Equal("0", TextOf("GoldCoinsText"));
        Assert.Equal("XP   1", TextOf("userLevelText"));
        Assert.Equal("8", TextOf("userPowerBatteryText"));
        Assert.Contains("Music: MenuMusic playing", Play("show"));
        // These three check fixed level tables, not saved state: 12 levels, 800 cash for card 3,
        // and a time objective as objective 1 of card 3.
        Assert.Equal(12, Constants.GetTotalLevels());
        Assert.Equal(800, Constants.GetLevelCardRewardCash(3));
        Assert.Equal((int)Objective.ObjectiveCategory.Time, Constants.GetLevelObjectiveNumberType(3, 1));
        NoErrors();
    }

    [Fact]
    public void MusicAndSoundToggleAndHoldAtTheNextStart()
    {
        StartGame();
        // Settings is opened first because Music and Sound are reached inside it; each click flips
        // its saved status from 1 to 0.
        Play("click ObjectEnabler Settings", "click Music", "click Sound");
        Assert.Equal(0, Constants.GetMusicStatus());
        Assert.Equal(0, Constants.GetSoundStatus());
        // Turning music off mutes the menu track without stopping it.
        Assert.Contains("Music: MenuMusic playing, muted", Play("show"));
        Assert.Equal("ToggleOff", Commands.Find("Music").GetComponent<Image>().sprite.name);

        // The muted state and the ToggleOff sprite come back from saved data after a restart, and
        // a second click returns status 1 and unmutes.
        Restart();
        Assert.Contains("Music: MenuMusic playing, muted", Play("show"));
        Play("click ObjectEnabler Settings", "click Music");
        Assert.Equal(1, Constants.GetMusicStatus());
        Assert.Equal("ToggleOn", Commands.Find("Music").GetComponent<Image>().sprite.name);
        Assert.Contains("Music: MenuMusic playing", Play("show"));
        NoErrors();
    }

    [Fact]
    public void LevelSelectionShowsCardsChaptersAndTheSideBar()
    {
        // Four unlocked levels open cards 0 to 3, so card 3 is unlocked and card 4 shows its lock.
        // Stars 3 + 2 give the chapter total of 5.
        Constants.SetUnlockedLevels(4);
        Constants.SetLevelCardEarnedStars(0, 3);
        Constants.SetLevelCardEarnedStars(1, 2);
        StartGame();
        Play("click GoToLevelSelection", "wait 0.5");
        Assert.False(IsShown("MainMenu"));
        Assert.Equal("Chapter 1", TextOf("chapterTitleText"));
        Assert.Equal("5", TextOf("chapterEarnedStarsText"));
        // The selection opens on the last unlocked card, index 3, shown as mission 4.
        Assert.Equal("1-4 MISSION 4", TextOf("levelLabelText"));
        Assert.Equal("CLEAR WITHIN 60 SECONDS", TextOf("twoStarLevelObjectiveText"));
        Assert.Equal("800", TextOf("levelCashRewardsText"));
        // Under child 1 of a card the star images follow in order; card 1 with 2 stars has star 1
        // filled and star 2 empty.
        Assert.Equal("CardStarFilled", Commands.Find("ChangeLevelCard 1").transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite.name);
        Assert.Equal("CardStarEmpty", Commands.Find("ChangeLevelCard 1").transform.GetChild(1).GetChild(2).GetComponent<Image>().sprite.name);
        Assert.False(LockShown(3));
        Assert.True(LockShown(4));
        Assert.True(Interactable("PlayTheGame"));

        // A locked card can still be selected and fills the side bar, but its play button is not
        // interactable.
        Play("click ChangeLevelCard 4", "wait 0.5");
        Assert.Equal("1-5 MISSION 5", TextOf("levelLabelText"));
        Assert.Contains("Button PlayTheGame is not interactable", Play("click PlayTheGame"));

        Play("click NextChapter", "wait 0.5");
        Assert.Equal("Chapter 2", TextOf("chapterTitleText"));
        Assert.True(IsShown("Chapter 2") && !IsShown("Chapter 1"));
        // Chapter 2 stays locked with 5 stars in chapter 1, since no unlock countdown was saved;
        // compare ChaptersOpenOnStarsAndTheCountdown.
        Assert.Equal("UNLOCK THIS CHAPTER BY EARNING ATLEAST 3 STARS IN THE PREVIOUS CHAPTER.", TextOf("chapterTimerText"));
        Play("click NextChapter", "wait 0.5");
        // Past chapter 2 the menu shows a coming-soon text and hides the next button, so going
        // back takes two PreviousChapter clicks.
        Assert.Equal("MORE LEVELS COMING SOON.", TextOf("chapterTimerText"));
        Assert.False(IsShown("NextChapter"));
        Play("click PreviousChapter", "wait 0.5", "click PreviousChapter", "wait 0.5");
        Assert.Equal("Chapter 1", TextOf("chapterTitleText"));

        Play("click GoBackToMainMenu");
        Assert.True(IsShown("MainMenu"));
        Assert.False(IsShown("LevelSelection"));
        NoErrors();
    }

    [Fact]
    public void PlayTheGameNeedsTheBowAndPower()
    {
        // Three unlocked levels select card 2, which needs the hunter bow, so the first play opens
        // the required weapon dialog.
        SavedPower(3);
        Constants.SetUnlockedLevels(3);
        StartGame();
        Play("click GoToLevelSelection", "wait 0.5", "click PlayTheGame");
        Assert.True(IsShown("requiredWeaponDialog"));
        Assert.Contains("HUNTER BOW", TextOf("requiredWeaponText"));

        Play("click GoToUpgradeFromRequiredWeaponDialog", "wait 0.5");
        Assert.True(IsShown("Upgrades"));
        Assert.Equal("HUNTER BOW", TextOf("bowNameText"));
        Play("click BackFromUpgrades");
        Assert.True(IsShown("LevelSelection"));

        // Ignore plays anyway: scene 2 loads, power drops from 3 to 1 and card 2 is saved as the
        // selected level.
        Play("click PlayTheGame", "click Ignore");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Constants.GetUserPower());
        Assert.Equal(2, Constants.GetCurrentLevelSelected());

        // Back in scene 1 with 1 power, the same click stays in the menu and opens the power
        // panel.
        Play("load 1", "wait 3", "click GoToLevelSelection", "wait 0.5", "click PlayTheGame");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(IsShown("UserPowerUI"));
        Assert.Equal("1", TextOf("userPowerBatteryText"));
    }

    [Fact]
    public void PowerRefillsAndIsBoughtWithGoldOrAVideo()
    {
        SavedPower(5);
        Constants.SetGold(36);
        StartGame();
        // With 5 of 8 bars the refill timer starts near two minutes, so 120 seconds add one bar, 5
        // to 6.
        Assert.Matches("^01:5[0-9]$", TextOf("powerTimerText"));
        Play("wait 120");
        Assert.Equal("6", TextOf("userPowerBatteryText"));

        // One bar for coins costs 5 gold, 36 to 31, and a full refill is refused at 31 gold with
        // the bar count unchanged.
        Play("click PowerUIManager", "click GetUserPowerWithCoins");
        Assert.Equal("7", TextOf("userPowerBatteryText"));
        Assert.Equal("31", TextOf("GoldCoinsText"));
        Play("click GetUserPowerFull");
        Assert.Equal("YOU HAVE INSUFFICIENT COINS", TextOf("feedbackActionText"));
        Assert.Equal("7", TextOf("userPowerBatteryText"));

        // The rewarded video fills to 8 and closes the panel; with power full, the panel will not
        // open and a feedback text is shown.
        Assert.Contains("Rewarded video watched", Play("click WatchVideoToGetUserPower"));
        Assert.Equal("8", TextOf("userPowerBatteryText"));
        Assert.Equal(8, Constants.GetUserPower());
        Assert.False(IsShown("UserPowerUI"));
        Play("wait 2", "click PowerUIManager");
        Assert.False(IsShown("UserPowerUI"));
        Assert.Equal("POWER IS ALREADY FULL", TextOf("feedbackActionText"));
        NoErrors();
    }

    [Fact]
    public void UpgradesBuyEquipAndRefuseShortCash()
    {
        StartGame();
        Play("click GoToUpgrades", "wait 0.5");
        Assert.Equal("WOODEN BOW", TextOf("bowNameText"));
        Assert.Equal("EQUIPPED", TextOf("bowStatusText"));
        Assert.Equal("500", TextOf("bowUpgradeText"));
        // The wooden bow upgrade costs 500, 5000 to 4500, and the next one is priced at 1000.
        Play("click BuyBowUpgrade", "wait 0.5");
        Assert.Equal("4500", TextOf("CashText"));
        Assert.Equal("1000", TextOf("bowUpgradeText"));

        Play("click NextBow", "wait 0.5");
        Assert.Equal("HUNTER BOW", TextOf("bowNameText"));
        Assert.Equal("BUY IT NOW", TextOf("bowStatusText"));
        Assert.Equal("3000", TextOf("bowUnlockPriceText"));
        // The hunter bow costs 3000, 4500 to 1500, and equipping it saves weapon 1.
        Play("click BuyBow", "wait 0.5", "click SetCurrentBow");
        Assert.Equal("1500", TextOf("CashText"));
        Assert.Equal("EQUIPPED", TextOf("bowStatusText"));
        Assert.Equal(1, Constants.GetCurrentWeapon());

        Play("click NextBow", "wait 0.5");
        // The next bow costs 8000, more than the 1500 left, so its buy button is disabled.
        Assert.Equal("8000", TextOf("bowUnlockPriceText"));
        Assert.Contains("Button BuyBow is not interactable", Play("click BuyBow"));

        Play("click EnableArrow", "wait 0.5", "click ChangeArrow 1", "wait 0.5");
        Assert.Equal("Fire Arrow", TextOf("arrowNameText"));
        Assert.Equal("Buy It Now", TextOf("arrowStatusText"));
        // Arrow 1 stays unowned, and the 400 that leaves the 1500 is expected to come from the
        // arrow 0 upgrade.
        Play("click BuyArrow", "click ChangeArrow 0", "wait 0.5", "click BuyArrowUpgrade", "wait 0.5");
        Assert.Equal(0, Constants.GetArrow(1));
        Assert.Equal("1100", TextOf("CashText"));
        Assert.Equal(1100, Constants.GetCoins());

        Play("click EnableBow", "wait 0.5", "click BackFromUpgrades");
        Assert.True(IsShown("MainMenu"));
        NoErrors();
    }

    [Fact]
    public void DailyBonusPaysTheOfferedReward()
    {
        StartGame();
        // A fresh start offers only slot 0; claiming it closes the panel and plays the cash
        // animation, and 1.5 seconds later cash shows 5500.
        Assert.True(IsShown("dailyBonusUIObject"));
        Assert.Contains("Button GiveBonus 1 is not interactable", Play("click GiveBonus 1"));
        Play("click GiveBonus 0");
        Assert.False(IsShown("dailyBonusUIObject"));
        Assert.True(IsShown("cashAddAnimator"));
        Play("wait 1.5");
        Assert.Equal("5500", TextOf("CashText"));
        Assert.Equal(1, Constants.GetDailyBonusNumber());
        NoErrors();
    }

    [Fact]
    public void StoreAsksTheBillingWhichAnswersUnpaid()
    {
        StartGame();
        // Group 4 shows the offers list and its highlighter and hides the cash group; with the
        // billing answering unpaid, the purchase is logged as failed, the button stays and nothing
        // is granted.
        Play("click ObjectEnabler StoreUI", "click LoadInAppGroup 4");
        Assert.True(IsShown("inAppGroupOffers") && IsShown("OffersInAppButtonHighlighter"));
        Assert.False(IsShown("inAppGroupCash") || IsShown("CashInAppButtonHighlighter"));
        Assert.Contains("Analytics: In App Purchase Failed sku_unlimited_health", Play("click BuyInApp 9"));
        Assert.True(IsShown("BuyInApp 9"));
        Assert.Equal(0, Constants.GetUnlimitedHealth());
        NoErrors();
    }

    [Fact]
    public void ChapterCountdownOpensTheNextChapter()
    {
        // Six cards with one star each and a ready chapter 1 whose countdown starts now; the timer
        // reads about 20 to 29 seconds by the time the selection is shown.
        for (int i = 0; i < 6; i++)
            Constants.SetLevelCardEarnedStars(i, 1);
        Constants.SetUnlockedLevels(7);
        Constants.SetChapterReadyToUnlock(1, 1);
        Constants.SetSavedReadyToUnlockTime(DateTime.Now.ToBinary().ToString());
        Constants.SetNextChapter(1);
        Constants.SetChapterTimerStart(1);
        StartGame();
        Play("click GoToLevelSelection", "wait 0.5", "click NextChapter", "wait 0.5");
        Assert.True(IsShown("chapterLockedUIObject"));
        Assert.Matches("^THIS CHAPTER WILL BE UNLOCKED AFTER\n00:00:2[0-9]$", TextOf("chapterTimerText"));

        // After the countdown runs out the unlock message shows; 2 seconds later the view has
        // moved to chapter 2, the lock is gone, 2 chapters are saved as open and the timer flag is
        // cleared to 0.
        Play("wait 29");
        Assert.Equal("CHAPTER 2 UNLOCKED...", TextOf("feedbackActionTextOtherCanvas"));
        Assert.True(IsShown("feedbackActionTextOtherCanvas"));
        Play("wait 2");
        Assert.Equal("Chapter 2", TextOf("chapterTitleText"));
        Assert.False(IsShown("chapterLockedUIObject"));
        Assert.Equal(2, Constants.GetUnlockedChapters());
        Assert.Equal(0, Constants.GetChapterTimerStart());
        NoErrors();
    }

    [Fact]
    public void RateMoreGamesPrivacyAndExit()
    {
        StartGame();
        // Escape on the main menu shows the exit ad; the other clicks only log the pages they
        // open.
        var lines = Play("click RateButton", "click MoreGamesButton", "click ObjectEnabler Settings", "click PrivacyLink", "key Escape");
        Assert.Contains("Open rate page", lines);
        Assert.Contains(lines, l => l.Contains(ConsoliAds.MoreGamesAddress));
        Assert.Contains(lines, l => l.Contains("http://studio.example/privacy-policy/"));
        Assert.Contains("Exit ad shown", lines);
        NoErrors();
    }

    [Fact]
    public void PauseAndQuitSaveAndTimeAwayCounts()
    {
        SavedPower(5);
        StartGame();
        // Pausing saves the time, marks the claimed bonus as not to be shown again and keeps power
        // at 5.
        Play("click GiveBonus 0", "wait 1.5", "pause");
        Assert.True(PlayerPrefs.HasKey(Constants.SAVED_TIME));
        Assert.Equal(1, Constants.GetDailyBonusDontShowAgain());
        Assert.Equal(5, Constants.GetUserPower());

        // Four minutes in the background: two bars.
        Constants.SetTime(DateTime.Now.AddMinutes(-4).ToBinary().ToString());
        // Four minutes at two per bar add two bars, 5 to 7. Restart saves the time again on
        // quitting, so no more bars are added and the 5500 cash from the bonus remains.
        Play("resume");
        Assert.Equal("7", TextOf("userPowerBatteryText"));

        Restart();
        Assert.Equal("7", TextOf("userPowerBatteryText"));
        Assert.Equal("5500", TextOf("CashText"));
        NoErrors();
    }

    [Theory]
    [InlineData(12, -1)]
    [InlineData(25, 3)]
    [InlineData(50, 0)]
    public void DailyBonusOffersByDaysSinceTheLastClaim(int hoursAgo, int offered)
    {
        // Last claim was slot 3. After 12 hours no panel appears (-1), after 25 hours the next
        // slot, 3, is offered, and after 50 hours the chain starts again at slot 0.
        Constants.SetDailyBonusNumber(3);
        Constants.SetDailyBonusLastTime(DateTime.Now.AddHours(-hoursAgo).ToBinary().ToString());
        StartGame(4);
        Assert.Equal(offered >= 0, IsShown("dailyBonusUIObject"));
        // When the panel is hidden the loop is skipped; otherwise each of the 7 slots is checked
        // and only the offered one may be interactable.
        for (int i = 0; offered >= 0 && i < 7; i++)
            Assert.Equal(i == offered, Interactable("GiveBonus " + i));
    }

    [Fact]
    public void DailyBonusStartsOverAfterTheLastReward()
    {
        // Slot 6 is the last of the seven; it pays 5000, taking 5000 to 10000, and after it the
        // offer goes back to slot 0.
        Constants.SetDailyBonusNumber(6);
        Constants.SetDailyBonusLastTime(DateTime.Now.AddHours(-25).ToBinary().ToString());
        StartGame();
        Play("click GiveBonus 6", "wait 1.5");
        Assert.Equal("10000", TextOf("CashText"));
        Restart();
        Assert.True(Interactable("GiveBonus 0"));
        Assert.False(Interactable("GiveBonus 6"));
    }

    [Theory]
    [InlineData(3, 5, 5)]
    [InlineData(6, 9, 8)]
    [InlineData(1, 120, 8)]
    public void PowerRefillsForTimeAwayUpToTheMaximum(int power, int minutesAway, int expected)
    {
        // At two minutes per bar: 3 power plus 5 minutes gives 2 bars, so 5; 6 plus 9 minutes
        // would be 10 but is capped at 8; 1 plus 120 minutes is capped at 8.
        SavedPower(power);
        Constants.SetTime(DateTime.Now.AddMinutes(-minutesAway).ToBinary().ToString());
        StartGame();
        Assert.Equal(expected.ToString(), TextOf("userPowerBatteryText"));
        Assert.Equal(expected, Constants.GetUserPower());
    }

    [Theory]
    [InlineData(2, 0, 1)]
    [InlineData(3, 0, 1)]
    [InlineData(3, 60, 2)]
    public void ChaptersOpenOnStarsAndTheCountdown(int stars, int countdownMinutesAgo, int openChapters)
    {
        // Only card 0 gets stars. With 2 stars no countdown is saved, so one chapter stays open;
        // with 3 and a countdown starting now it is still one, and with one started 60 minutes ago
        // chapter 2 opens at the start and the selection opens on it.
        Constants.SetLevelCardEarnedStars(0, stars);
        Constants.SetUnlockedLevels(7);
        if (stars >= 3)
        {
            Constants.SetChapterReadyToUnlock(1, 1);
            Constants.SetSavedReadyToUnlockTime(DateTime.Now.AddMinutes(-countdownMinutesAgo).ToBinary().ToString());
            Constants.SetNextChapter(1);
            Constants.SetChapterTimerStart(1);
        }
        StartGame(4);
        Play("click GoToLevelSelection", "wait 0.5");
        Assert.Equal(openChapters, Constants.GetUnlockedChapters());
        Assert.Equal("Chapter " + openChapters, TextOf("chapterTitleText"));
        if (openChapters == 1)
            Play("click NextChapter", "wait 0.5");
        Assert.Equal(openChapters == 2, !IsShown("chapterLockedUIObject"));
        // Chapter 3 is locked in every case.
        Play("click NextChapter", "wait 0.5");
        Assert.Equal("Chapter 3", TextOf("chapterTitleText"));
        Assert.True(IsShown("chapterLockedUIObject"));
    }

    [Fact]
    public void NothingIsBoughtWithShortCash()
    {
        // With 300 cash the buy buttons are disabled. The call commands run the economy methods
        // directly, past the buttons, so the checks below show that the methods refuse on their
        // own.
        Constants.SetCoins(300);
        StartGame();
        Play("click GoToUpgrades", "wait 0.5");
        Assert.False(Interactable("BuyBowUpgrade"));
        Play("call EconomyManager EconomyManager.BuyBowUpgrade", "click NextBow", "wait 0.5");
        Assert.False(Interactable("BuyBow"));
        Play("call EconomyManager EconomyManager.BuyBow", "click EnableArrow", "wait 0.5", "click ChangeArrow 1", "wait 0.5",
            "click BuyArrow", "click BuyArrowUpgrade");
        Assert.Equal(0, Constants.GetWeaponNextUpgrade(0, 0));
        Assert.Equal(0, Constants.GetWeaponLockStatus(0, 1));
        Assert.Equal(0, Constants.GetArrow(1));
        Assert.Equal(0, Constants.GetWeaponNextUpgrade(1, 1));
        Assert.Equal("300", TextOf("CashText"));
        Assert.Equal(300, Constants.GetCoins());
        NoErrors();
    }

    [Fact]
    public void StorePaidGivesTheRewardAndHidesOwnedButtons()
    {
        StartGame();
        // The static flag makes the billing answer paid; the finally block clears it even if a
        // step throws, so later tests get the unpaid answer.
        PELDERIXInAppPurchases.AnswerPaidForTests = true;
        try
        {
            Play("click ObjectEnabler StoreUI", "click LoadInAppGroup 1", "click BuyInApp 5", "wait 1.5",
                "click LoadInAppGroup 4", "click BuyInApp 9", "click BuyInApp 11", "click BuyInApp 0");
        }
        finally
        {
            PELDERIXInAppPurchases.AnswerPaidForTests = false;
        }
        // Purchase 5 in group 1 gives 50 gold once the 1.5 second wait has passed. Together,
        // purchases 9, 11 and 0 give unlimited health, all 12 levels and ad removal.
        Assert.Equal("50", TextOf("GoldCoinsText"));
        Assert.Equal(1, Constants.GetUnlimitedHealth());
        Assert.Equal(12, Constants.GetUnlockedLevels());
        Assert.True(ConsoliGSSUtills.areAdsRemoved());
        // Buttons for one-time purchases that are now owned are hidden, while 10 and 12 stay
        // visible.
        Assert.False(IsShown("BuyInApp 9") || IsShown("BuyInApp 11") || IsShown("BuyInApp 0"));
        Assert.True(IsShown("BuyInApp 10") && IsShown("BuyInApp 12"));
        NoErrors();
    }
}
