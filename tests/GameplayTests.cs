/*
 * Plays levels of the gameplay scene, build index 2, and checks what shows on screen, what was
 * saved through Constants and what the host printed. A level is entered either from the menu or by
 * loading scene 2 with a saved current level. Most tests press the objective dialog's Ok and then
 * kill enemies with the damage command. Theories change saved settings before play, such as
 * objective type and amount, XP, unlocked levels or power. They then check the star, XP, unlock
 * and retry rules that follow. Later levels in one test run in the same game, since OpenLevel
 * starts the game only once.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Gameplay jobs 12 to 19 played from the menu, then the rules they rest on.</summary>
public class GameplayTests : GameTest
{
    /// <summary>Level 0 started and both its enemies shot.</summary>
    string[] WinLevel0()
    {
        // OpenLevel starts the game only if nothing has been printed yet. A second call in one
        // test therefore reuses the running game and its saved data.
        OpenLevel(0);
        // The closing 3 s let the completion flow finish after the second guard dies.
        return Play("click Ok_dailoug_pressed", "wait 1", "damage Enemy0-1 100", "damage Enemy0-2 100", "wait 3");
    }

    /// <summary>
    /// Read anew at each use, so it follows whichever level was loaded last.
    /// </summary>
    static LevelModel Level { get { return LevelModel.instance; } }

    [Fact]
    public void LevelStartsWithItsObjectiveDialog()
    {
        StartGame();
        Constants.SetInAppArrows(3);
        Constants.SetWeaponNextUpgrade(0, 0, 1);
        Play("click GoToLevelSelection", "click PlayTheGame", "wait 4", "show");
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.True(IsShown("Level0") && IsShown("objective_dailoug") && !IsShown("loadingScreenObject"));
        Assert.Equal("KILL BOTH GUARDS AT THE GATE", TextOf("ObjectiveTypedText"));
        Assert.Equal("HINT: SHOOT EVERY ENEMY BEFORE THEY FIND YOU", TextOf("hintText"));
        Assert.Equal("CLEAR MISSION", TextOf("firstObjectiveStarText"));
        Assert.Equal("HIT ACCURACY ABOVE 50%", TextOf("secondObjectiveStarText"));
        Assert.Equal("PLAYER HEALTH ABOVE 50%", TextOf("thirdObjectiveStarText"));
        Assert.Equal("5", TextOf("objectiveArrowText"));
        Assert.Equal("2", TextOf("objectiveEnemyText"));
        Assert.Equal("0 / 2", TextOf("TargetsKilled"));
        // The 3 in-app arrows saved before the load are added to the level's 5 and used up: 5 + 3
        // = 8, and the saved count falls to 0.
        Assert.Equal(8, Level.currentWeapon.ammo);
        Assert.Equal(0, Constants.GetInAppArrows());
        Assert.Equal(1.5f, Level.currentWeapon.maxHoldTime);
        Assert.True(IsShown("dayLight") && !RenderSettings.fog);
        Assert.Contains(EngineHost.Lines, l => l == "Music: GameplayMusic playing");
        NoErrors();
    }

    [Fact]
    public void OkStartsPlayAndKillsCount()
    {
        StartGame();
        Constants.SetUnlimitedHealth(1);
        Constants.SetUnlimitedArrows(1);
        Constants.SetCurrentLevelSelected(0);
        Play("load 2", "wait 4");
        Assert.False(IsShown("Enemy0-1"));
        Play("click Ok_dailoug_pressed", "wait 1");
        Assert.True(IsShown("Enemy0-1") && !IsShown("objective_dailoug") && IsShown("Fire"));
        // The two saved unlimited flags show up in play as an invulnerable player and unlimited
        // arrows.
        Assert.True(Level.player.invulnerable && Level.isUnlimitedArrow);
        Play("damage Enemy0-1 100");
        Assert.Equal("1 / 2", TextOf("TargetsKilled"));
        NoErrors();
    }

    [Fact]
    public void DelayedHuntStartsTheHuntAfterTwoSeconds()
    {
        OpenLevel(3);
        Play("click Ok_dailoug_pressed", "wait 1");
        Assert.False(Level.enemies[0].huntPlayer);
        Play("wait 1.5");
        // Level 3's enemies are not hunting 1 s after Ok but all are by 2.5 s, and the countdown
        // runs by then too.
        Assert.True(Level.enemies.All(e => e.huntPlayer) && Level.timerScript.enabled);
        NoErrors();
    }

    [Fact]
    public void AllKilledCompletesTheLevel()
    {
        var lines = WinLevel0();
        Assert.True(IsShown("level_complete") && IsShown("rate_us_dialoug") && !IsShown("MainCanvas"));
        Assert.True(IsShown("starsObjectLevelComplete0") && IsShown("starsObjectLevelComplete1") && IsShown("starsObjectLevelComplete2"));
        Assert.Equal(3, Constants.GetLevelCardEarnedStars(0));
        // Prefs start empty in each test, so the coin total equals this level's cash reward.
        Assert.Equal("5500", TextOf("CompleteDialogueCashText"));
        Assert.Equal("5", TextOf("CompleteDialogueGoldText"));
        Assert.Equal(5500, Constants.GetCoins());
        Assert.Equal(2, Constants.GetUnlockedLevels());
        Assert.Contains(lines, l => l.Contains("Ad shown (2)"));
        // Escape after the level is complete must not open the pause dialog.
        Play("key Escape", "wait 1");
        Assert.False(IsShown("pause_dailoug"));
        Assert.Equal(1, Constants.GetChapterTimerStart());
        Assert.Equal(1, Constants.GetNextChapter());
        Assert.Contains(Play("click rateUSButton"), l => l == "Open rate page");
        Play("click never_rate");
        Assert.True(IsShown("level_complete") && !IsShown("rate_us_dialoug"));
        // Never rate saves 0 and closes only the rate dialog; the completion screen stays.
        Assert.Equal(0, Constants.GetShowRateDialog());
        NoErrors();
    }

    [Fact]
    public void LevelFailShowsAHintAndTheArrowsOffer()
    {
        OpenLevel(6);
        // Two shots empty the bow on level 6 and open the notice, which is closed before the death
        // is called.
        Play("click Ok_dailoug_pressed", "wait 1", "click Fire", "wait 0.5", "click Fire", "wait 3", "click CloseNoticeDialog", "wait 1");
        Play("call Gameplay_Script_Handler Gameplay_Script_Handler.PlayerDied", "wait 3");
        Assert.True(IsShown("level_fail") && IsShown("failureReasonText") && IsShown("unlimitedArrowsLevelFail"));
        // The failure reason is one of the handler's hints, not a fixed text.
        Assert.Contains(TextOf("failureReasonText"), Gameplay_Script_Handler.gsh.gameHints);
        Assert.False(IsShown("Level6"));
        NoErrors();
    }

    [Fact]
    public void PauseStopsPlayAndTheLastArrowOpensTheNotice()
    {
        OpenLevel(6);
        Play("click Ok_dailoug_pressed", "wait 1");
        var lines = Play("key Escape", "wait 1");
        Assert.True(IsShown("pause_dailoug") && !IsShown("PauseGP"));
        // Pausing almost stops scaled time, disables enemy AI and pauses the player.
        Assert.True(Time.timeScale < 0.001f && !Level.enemies[0].enabled && Level.player.paused);
        Assert.Contains(lines, l => l.Contains("Ad shown (3)"));
        Play("click ResumeGP", "wait 1");
        Assert.True(!IsShown("pause_dailoug") && Time.timeScale == 1 && Level.enemies[0].enabled);
        // A second pause in the same level prints no further "Ad shown (3)" line.
        lines = Play("key Escape", "wait 0.2", "click ResumeGP", "wait 1");
        Assert.True(Time.timeScale == 1 && !lines.Any(l => l.Contains("Ad shown (3)")));
        Play("click Fire", "wait 0.5", "click Fire", "wait 3");
        Assert.True(IsShown("NoticeDialog") && IsShown("inAppGroupArrows") && !IsShown("inAppGroupCash"));
        Assert.StartsWith("You have 0 arrows left.", TextOf("NoticeDialogText"));
        // Purchases answer as paid only inside this try. The finally puts the flag back even if
        // the click throws, so later tests are not affected.
        PELDERIXInAppPurchases.AnswerPaidForTests = true;
        try { Play("click BuyInApp 13"); }
        finally { PELDERIXInAppPurchases.AnswerPaidForTests = false; }
        // After the bought pack, the bow holds 5 arrows.
        Assert.Equal(5, Level.currentWeapon.ammo);
        Play("click CloseNoticeDialog", "wait 1");
        // Closing the notice leaves no pause behind and restores full time.
        Assert.True(!IsShown("NoticeDialog") && !IsShown("pause_dailoug") && Time.timeScale == 1);
        NoErrors();
    }

    [Fact]
    public void VideoRewardsGiveArrowsCoinsAndRevive()
    {
        OpenLevel(6);
        Play("click Ok_dailoug_pressed", "wait 1", "click Fire", "wait 0.5", "click Fire", "wait 3", "click WatchVideoToGetArrows", "wait 1");
        Assert.Equal(2, Level.currentWeapon.ammo);
        Assert.True(!IsShown("NoticeDialog") && Time.timeScale == 1);
        // Lowered HP makes the revive's refill to 100 visible.
        Level.player.hitPoints = 10;
        Play("call Gameplay_Script_Handler Gameplay_Script_Handler.PlayerDied", "wait 3", "click WatchVideoToRevivePlayer", "wait 1");
        Assert.True(!IsShown("level_fail") && IsShown("Fire") && IsShown("Enemy6-1"));
        Assert.True(Level.player.invulnerable && Level.player.hitPoints == 100);
        // Invulnerability after the revive runs out within 1.5 s.
        Play("wait 1.5");
        Assert.False(Level.player.invulnerable);

        Constants.SetCurrentLevelSelected(0);
        Play("load 2", "wait 4", "click Ok_dailoug_pressed", "wait 1", "damage Enemy0-1 100", "damage Enemy0-2 100", "wait 3");
        Play("click WatchVideoToDoubleCoins");
        Assert.Equal(6000, Constants.GetCoins());
        Assert.False(IsShown("WatchVideoToDoubleCoins"));
        NoErrors();
    }

    [Fact]
    public void NextAndHomeGoBackToTheMenu()
    {
        WinLevel0();
        Play("click next_button_pressed", "wait 1");
        // Next leads back to scene 1 with the following level selected and the level selection
        // open.
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Constants.GetCurrentLevelSelected());
        Assert.True(IsShown("LevelSelection") && !IsShown("MainMenu"));
        Constants.SetCurrentLevelSelected(0);
        Play("load 2", "wait 4", "click Ok_dailoug_pressed", "wait 1", "click PauseGP", "wait 1", "click home", "wait 1");
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        // Home from the pause dialog restores time scale 1 on the way to the menu.
        Assert.True(IsShown("MainMenu") && Time.timeScale == 1);
        NoErrors();
    }

    [Fact]
    public void TimerCountsDownBlinksAndTurnsRed()
    {
        OpenLevel(3);
        Play("click Ok_dailoug_pressed", "wait 2.1");
        Assert.True(IsShown("TimerPanel"));
        Play("wait 3");
        // The timer counts down from one minute: 3 s after it appears it reads 60 − 3 = 57, and 53
        // s later 57 − 53 = 4, by when it has turned red.
        Assert.Equal("00:57", TextOf("timerText"));
        Assert.NotEqual(Color.red, Gameplay_Script_Handler.gsh.timerText.color);
        bool shown = Gameplay_Script_Handler.gsh.timerText.enabled;
        Play("wait 0.5");
        // Half a second later the label's visibility has flipped, which is the blink.
        Assert.NotEqual(shown, Gameplay_Script_Handler.gsh.timerText.enabled);
        Play("wait 53");
        Assert.Equal("00:04", TextOf("timerText"));
        Assert.Equal(Color.red, Gameplay_Script_Handler.gsh.timerText.color);
        NoErrors();
    }

    [Theory]
    [InlineData(Objective.ObjectiveCategory.MissionClear, 0, 0, 0, 100, true)]
    [InlineData(Objective.ObjectiveCategory.Accuracy, 50, 4, 0, 100, true)]
    [InlineData(Objective.ObjectiveCategory.Accuracy, 50, 5, 0, 100, false)]
    [InlineData(Objective.ObjectiveCategory.Headshot, 1, 0, 1, 100, true)]
    [InlineData(Objective.ObjectiveCategory.Headshot, 2, 0, 1, 100, false)]
    [InlineData(Objective.ObjectiveCategory.Time, 60, 0, 0, 100, true)]
    [InlineData(Objective.ObjectiveCategory.Time, 5, 0, 0, 100, false)]
    [InlineData(Objective.ObjectiveCategory.PlayerHP, 50, 0, 0, 50, true)]
    [InlineData(Objective.ObjectiveCategory.PlayerHP, 50, 0, 0, 49, false)]
    public void StarPerObjective(Objective.ObjectiveCategory category, int amount, int fired, int headshots, float health, bool star)
    {
        StartGame();
        Constants.SetLevelObjectiveNumberType(0, 1, (int)category);
        Constants.SetLevelCardObjectiveNumberAmount(0, 1, amount);
        Constants.SetCurrentLevelSelected(0);
        Play("load 2", "wait 4", "click Ok_dailoug_pressed", "wait 1");
        // These counters and the HP are set after play starts and before the kills, so the
        // objective check at completion reads them.
        Objective.instance.bulletsFired = fired;
        Objective.instance.headshotCount = headshots;
        Level.player.hitPoints = health;
        Play("damage Enemy0-1 100", "damage Enemy0-2 100", "wait 3");
        Assert.Equal(star, IsShown("starsObjectLevelComplete1"));
        Assert.Equal(star ? 1 : 0, Constants.GetLevelObjectiveNumberStatus(0, 1));
        // The clear-mission star in slot 0 comes with every completion.
        Assert.True(IsShown("starsObjectLevelComplete0"));
    }

    [Theory]
    [InlineData(10, 1, 30)]
    [InlineData(60, 2, 10)]
    public void XpAddsUpAndRaisesTheUserLevelOverTheThreshold(int progress, int level, int newProgress)
    {
        StartGame();
        Constants.SetUserLevelProgress(progress);
        Play("click GoToLevelSelection", "click PlayTheGame", "wait 4", "click Ok_dailoug_pressed", "wait 1", "damage Enemy0-1 100", "damage Enemy0-2 100", "wait 3");
        Assert.Equal(level, Constants.GetUserLevel());
        Assert.Equal(newProgress, Constants.GetUserLevelProgress());
        Assert.Equal("20", TextOf("CompleteDialogueExpText"));
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(3, 3)]
    public void NextLevelOpensOnlyFromTheNewestLevel(int unlocked, int after)
    {
        StartGame();
        Constants.SetUnlockedLevels(unlocked);
        Constants.SetCurrentLevelSelected(0);
        Play("load 2", "wait 4", "click Ok_dailoug_pressed", "wait 1", "damage Enemy0-1 100", "damage Enemy0-2 100", "wait 3");
        Assert.Equal(after, Constants.GetUnlockedLevels());
    }

    [Fact]
    public void EverySecondCompletionShowsTheOfferFirst()
    {
        // GameTest sets the completion count to 0, so this first win shows the completion screen
        // directly and the next win shows the offer.
        WinLevel0();
        Assert.True(IsShown("level_complete") && !IsShown("unlockEverythingCompleted"));
        Play("load 2", "wait 4", "click Ok_dailoug_pressed", "wait 1", "damage Enemy0-1 100", "damage Enemy0-2 100", "wait 3");
        Assert.True(IsShown("unlockEverythingCompleted") && !IsShown("level_complete"));
        // The second win's coins wait behind the offer: 5500 stays until ObjectDisabler closes it,
        // and the total then reads 6000.
        Assert.Equal(5500, Constants.GetCoins());
        Play("click ObjectDisabler");
        Assert.True(IsShown("level_complete") && !IsShown("unlockEverythingCompleted"));
        Assert.Equal(6000, Constants.GetCoins());
        NoErrors();
    }

    [Theory]
    [InlineData(8, 2, 6)]
    [InlineData(3, 2, 1)]
    [InlineData(1, 1, 1)]
    public void RetryCostsTwoPowerOrOpensThePowerDialog(int power, int scene, int powerAfter)
    {
        StartGame();
        Play("click GoToLevelSelection", "click PlayTheGame", "wait 4");
        Constants.SetUserPower(power);
        // The power is saved after the level has loaded, so TimeManagement is told to read it
        // again before the retry.
        TimeManagement.instance.RefreshData();
        Play("click Ok_dailoug_pressed", "wait 1", "click PauseGP", "wait 1", "click restart_game_play", "wait 2");
        Assert.Equal(scene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(powerAfter, Constants.GetUserPower());
        Play("wait 2");
        // The power dialog shows only when the retry sends play back to the menu.
        Assert.Equal(scene == 1, IsShown("UserPowerUI"));
        NoErrors();
    }

    [Fact]
    public void FailsShowTheHintsInTurn()
    {
        OpenLevel(0);
        string[] hints = Gameplay_Script_Handler.gsh.gameHints;
        Play("click Ok_dailoug_pressed", "wait 1", "call Gameplay_Script_Handler Gameplay_Script_Handler.PlayerDied", "wait 3");
        int first = Array.IndexOf(hints, TextOf("failureReasonText"));
        Assert.True(first >= 0);
        Play("load 2", "wait 4", "click Ok_dailoug_pressed", "wait 1", "call Gameplay_Script_Handler Gameplay_Script_Handler.PlayerDied", "wait 3");
        // The next failure shows the next hint, wrapping around, so a first hint at the last index
        // is followed by index 0.
        Assert.Equal(hints[(first + 1) % hints.Length], TextOf("failureReasonText"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TimerFailsAtZeroAndStopsOnCompletion(bool killAll)
    {
        OpenLevel(3);
        Play("click Ok_dailoug_pressed", "wait 2.1");
        // The countdown is cut to 3 s once it is running. Without kills it reaches zero within the
        // 4 s wait and the level fails for time.
        Level.timerScript.TimerVal = 3;
        if (killAll)
            Play("damage Enemy3-1 100", "damage Enemy3-2 100", "damage Enemy3-3 100", "wait 2.5");
        Play("wait 4");
        Assert.Equal(killAll, IsShown("level_complete"));
        Assert.Equal(!killAll, IsShown("level_fail"));
        if (killAll)
            Assert.True(Level.timerScript.Stop && Level.timerScript.TimerVal > 0);
        else
            Assert.Equal("YOU RAN OUT OF TIME!", TextOf("failureReasonText"));
        NoErrors();
    }
}
