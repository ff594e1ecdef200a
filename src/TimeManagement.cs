/*
 * Runs a persistent singleton that regenerates user power over real time and counts down to the
 * next chapter unlock, storing values through Constants. PowerTimer turns the time since the last
 * save into whole bars plus a minutes:seconds countdown, then ticks each real-time second and adds
 * a bar whenever the countdown passes zero, until power is full. Pausing or quitting saves the
 * time, the power and the seconds already spent in the current interval, and resuming recomputes
 * from them. When a saved flag is set, a chapter countdown runs from a saved timestamp and unlocks
 * the next chapter when it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeManagement : MonoBehaviour
{
    DateTime currentDate;
    DateTime oldDate;

    DateTime chapterUnlockDateTime;

    [HideInInspector]
    public TimeSpan timeDifference;

    [HideInInspector]
    public TimeSpan bonusTimeDifference;

    [HideInInspector]
    public TimeSpan chapterUnlockTimeDifference;

    public static TimeManagement instance;


    //Power Refill
    public int PowerRefillTime = 2;
    /// <summary>
    /// The power countdown; seconds may hold 60, drawn as 00, and before RefreshTimeData runs it
    /// holds a raw, possibly negative total.
    /// </summary>
    int minutes;
    int seconds;
    int totalSeconds;

    //Chapter Unlock
    public int chapterUnlockTime = 2;
    int chapterSeconds;
    int chapterMinutes;
    int chapterHours;

    [HideInInspector]
    public int currentUserPower;
    [HideInInspector]
    public int maxUserPower;

    [HideInInspector]
    public bool chapterTimerOnce;


    /// <summary>
    /// The object is made persistent before the check, so a later copy destroys itself and the
    /// first one stays in instance.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void OnEnable()
    {
        oldDate = DateTime.Now;
        StartCoroutine(PowerTimer());

        // With no next chapter above zero, the unlock reference time is reset to now, stored as a
        // DateTime.ToBinary string.
        if (Constants.GetNextChapter() <= 0)
        {
            Constants.SetSavedReadyToUnlockTime(DateTime.Now.ToBinary().ToString());
        }

        RefreshData();

        if (Constants.GetChapterTimerStart() == 1)
        {
            StartCoroutine(DelayedPrefs());
        }
    }

    bool onlyOnce;
    IEnumerator DelayedPrefs()
    {
        chapterTimerOnce = true;

        yield return new WaitForSecondsRealtime(1);

        ChapterTimerCoroutineManager();
    }

    /// <summary>
    /// A stored version different from the running one is replaced and power refilled to the
    /// maximum, then the fill bar is set, e.g. 3 of 5 gives 0.6.
    /// </summary>
    public void RefreshData()
    {
        if (Constants.GetApplicationVersion() != Application.version)
        {
            Constants.SetApplicationVersion(Application.version);
            Constants.SetUserPower(Constants.GetMaxUserPower());
        }

        currentUserPower = Constants.GetUserPower();
        maxUserPower = Constants.GetMaxUserPower();

        if (EconomyManager.instance != null)
        {
            EconomyManager.instance.economyUI.userPowerFiller.fillAmount = (float)currentUserPower / (float)maxUserPower;
        }
    }

    public void GetTheTimeDifference()
    {
        currentDate = DateTime.Now;
        // A missing saved time falls back to now, so the elapsed time is zero; the daily bonus
        // time does the same.
        oldDate = DateTime.FromBinary(PlayerPrefs.HasKey(Constants.SAVED_TIME) ? Convert.ToInt64(Constants.GetTime()) : DateTime.Now.ToBinary());

        timeDifference = currentDate.Subtract(oldDate);

        DateTime oldBonusDate = DateTime.FromBinary(PlayerPrefs.HasKey(Constants.DAILY_BONUS_LAST_TIME) ? Convert.ToInt64(Constants.GetDailyBonusLastTime()) : DateTime.Now.ToBinary());

        bonusTimeDifference = currentDate.Subtract(oldBonusDate);

        chapterUnlockDateTime = DateTime.FromBinary(Convert.ToInt64(Constants.GetSavedReadyToUnlockTime()));

        chapterUnlockTimeDifference = DateTime.Now.Subtract(chapterUnlockDateTime);
    }

    public void ChapterTimerCoroutineManager()
    {
        chapterUnlockDateTime = DateTime.FromBinary(Convert.ToInt64(Constants.GetSavedReadyToUnlockTime()));
        chapterUnlockTimeDifference = DateTime.Now.Subtract(chapterUnlockDateTime);

        StartCoroutine(ChapterTimer());
    }

    IEnumerator ChapterTimer()
    {
        int nextChapter = Constants.GetNextChapter();
        // chapterUnlockTime counts seconds here: 3700 with nothing elapsed splits into 1 hour, 1
        // minute, 40 seconds. Any negative remainder fails the loop test below, so the chapter
        // unlocks at once.
        chapterSeconds = (int)chapterUnlockTime - (int)chapterUnlockTimeDifference.TotalSeconds;

        chapterMinutes = (chapterSeconds / 60) % 60;
        chapterHours = chapterSeconds / 3600;
        chapterSeconds = chapterSeconds % 60;

        while (true)
        {
            while (chapterHours > -1 && chapterMinutes >= 0 && chapterSeconds >= 0)
            {
                onlyOnce = false;
                // Countdown text needs a chapter past the first, not coming soon, whose star
                // requirement the previous chapter meets; too few stars shows the requirement and
                // ends without unlocking, and a coming-soon chapter counts on silently.
                if (EconomyManager.instance != null && EconomyManager.instance.chaptersList[nextChapter].isComingSoon == false && nextChapter > 0 && EconomyManager.instance.chaptersList[nextChapter].starsRequired <= EconomyManager.instance.chaptersList[nextChapter - 1].starsEarned)
                {
                    EconomyManager.instance.economyUI.chapterTimerText[nextChapter].text = "THIS CHAPTER WILL BE UNLOCKED AFTER" + "\n" + (chapterHours < 10 ? "0" : string.Empty) + chapterHours.ToString() + ":" + (chapterMinutes < 10 ? "0" + chapterMinutes.ToString() : chapterMinutes == 60 ? "00" : chapterMinutes.ToString()) + ":" + (chapterSeconds < 10 ? "0" + chapterSeconds.ToString() : chapterSeconds == 60 ? "00" : chapterSeconds.ToString());
                }
                else if (EconomyManager.instance != null && EconomyManager.instance.chaptersList[nextChapter].isComingSoon == false)
                {
                    EconomyManager.instance.chaptersList[nextChapter].chapterLockedUIObject.transform.GetChild(0).GetComponent<Text>().text = "UNLOCK THIS CHAPTER BY EARNING ATLEAST " + EconomyManager.instance.chaptersList[nextChapter].starsRequired.ToString() + " STARS IN THE PREVIOUS CHAPTER.";

                    yield break;
                }

                yield return new WaitForSecondsRealtime(1);

                // Fields wrap to 60 instead of reaching 0; one stepping to 59 after a wrap borrows
                // from the next unit, so the loop ends only when hours reach -1.
                --chapterSeconds;

                if (chapterSeconds <= 0)
                {
                    chapterSeconds = 60;
                }
                if (chapterSeconds == 59)
                {
                    --chapterMinutes;
                }

                if (chapterMinutes <= 0)
                {
                    chapterMinutes = 60;
                }
                if (chapterMinutes == 59 && chapterSeconds == 59)
                {
                    --chapterHours;
                }
            }

            // onlyOnce is cleared on each tick; if it is still true, the countdown never ran and
            // the coroutine just waits a frame and checks again.
            if (onlyOnce == false)
            {
                Menu.instance.ChapterUnlockEffect("CHAPTER " + (nextChapter + 1).ToString() + " UNLOCKED...");

                Constants.SetChapterReadyToUnlock(Constants.GetNextChapter(), 1);
                Constants.SetUnlockedChapters(Constants.GetUnlockedChapters() + 1);

                if (EconomyManager.instance != null)
                {
                    EconomyManager.instance.DataRefreshManager();
                    EconomyManager.instance.RefreshLevelCardData();

                    if (Menu.instance.LevelSelection.activeInHierarchy)
                    {
                        Menu.instance.GoToLevelSelection();
                    }
                }

                Constants.SetChapterTimerStart(0);

                onlyOnce = true;
                yield break;
            }
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Resolves overdue time into bars: with PowerRefillTime 2, seconds -130 gives 1 + 130/120 = 2
    /// bars and 120 - (130 - 120) = 110 seconds left, shown as 01:50.
    /// </summary>
    void RefreshTimeData()
    {
        //If time is below 0
        if (seconds < 0)
        {
            int barsToAdd = 1;
            int tempSeconds = seconds * (-1);
            barsToAdd += tempSeconds / (PowerRefillTime*60);
            seconds = (PowerRefillTime * 60) - (tempSeconds - (PowerRefillTime * 60 * (barsToAdd - 1)));
            AddUserPowerBars(barsToAdd);
        }

        minutes = seconds / 60;
        seconds = seconds % 60;
        minutes %= PowerRefillTime;
        // Exactly zero is shown as a full interval, 02:00 by default.
        minutes = (minutes == 0 && seconds < 1) ? PowerRefillTime : minutes;
    }

    /// <summary>
    /// A gap of at least an hour, or longer than a refill from zero takes, fills power outright.
    /// Otherwise time left is the interval minus the elapsed and previously spent seconds: 120 -
    /// (30 + 50) = 40.
    /// </summary>
    void CalculateSeconds()
    {
        GetTheTimeDifference();
        //Remaining Seconds

        if ((int)timeDifference.TotalDays > 0 || (int)timeDifference.TotalHours > 0 || (int)timeDifference.TotalMinutes > maxUserPower * PowerRefillTime)
        {
            seconds = 0;
            AddUserPowerBars(Constants.GetMaxUserPower());
        }
        else
        {
            seconds = (PowerRefillTime * 60) - ((int)timeDifference.TotalSeconds + Constants.GetUserPowerSeconds());
        }
    }

    public IEnumerator PowerTimer()
    {
        yield return new WaitForSecondsRealtime(1);

        CalculateSeconds();

        RefreshTimeData();

        while (true)
        {
            while (currentUserPower < maxUserPower)
            {
                if (EconomyManager.instance != null)
                {
                    EconomyManager.instance.economyUI.powerTimerText.text = (minutes < 10 ? "0" : string.Empty) + minutes.ToString() + ":" + (seconds < 10 ? "0" + seconds.ToString() : seconds == 60 ? "00" : seconds.ToString());
                }

                yield return new WaitForSecondsRealtime(1);

                // From 00:01 the next tick shows 00:00; the one after gives 59 with minutes 0,
                // adding a bar and restarting at 01:59. The -1 check turns a starting 02:00 into
                // 01:59.
                seconds--;
                // Seconds count down when they reach 0 seconds and 1 interval, then add 1 bar to the count and then set the count to 0.
                if (minutes == 0 && seconds == 59)
                {
                    AddUserPowerBars(1);
                    minutes = PowerRefillTime;
                    seconds = 59;
                }
                if (minutes == PowerRefillTime && seconds == -1)
                {
                    minutes = PowerRefillTime;
                    seconds = 59;
                }

                if (seconds <= 0)
                {
                    seconds = 60;
                }

                if (seconds == 59)
                {
                    --minutes;
                }
            }
            // At full power the loop re-checks each frame, resuming from its last values once
            // power drops.
            if (EconomyManager.instance != null)
            {
                EconomyManager.instance.economyUI.powerTimerText.text = "00:00";
            }

            yield return null;
        }
    }

    /// <summary>
    /// Adds bars capped at the maximum, 4 + 3 with a maximum of 5 giving 5, then stores it; the
    /// animation plays only while still below the maximum.
    /// </summary>
    public void AddUserPowerBars(int barsToAdd, bool resetTimer = false)
    {
        //Check if users power is getting increased
        if (currentUserPower + barsToAdd >= maxUserPower)
        {
            //Max it out on max power
            currentUserPower = maxUserPower;
        }
        else
        {
            currentUserPower += barsToAdd;
        }

        if (EconomyManager.instance != null)
        {
            if (barsToAdd > 0 && currentUserPower < maxUserPower)
            {
                Menu.instance.PlayPowerAnimation();
            }

            //Fill UI and Power Count
            EconomyManager.instance.economyUI.userPowerFiller.fillAmount = (float)currentUserPower / (float)maxUserPower;
            EconomyManager.instance.economyUI.userPowerBatteryText.text = currentUserPower.ToString();
        }
        Constants.SetUserPower(currentUserPower);

        if (Constants.GetUserPower() >= Constants.GetMaxUserPower() && Menu.instance != null)
        {
            //If user has max power then disabled the power UI
            if (Menu.instance.UserPowerUI.activeInHierarchy)
            {
                Menu.instance.UserPowerUI.SetActive(false);
            }
        }
    }    

    /// <summary>
    /// Saves seconds already spent in the interval, not those left: 01:30 of 2 minutes saves 120 -
    /// 90 = 30.
    /// </summary>
    void SetPreferences()
    {
        Constants.SetTime(DateTime.Now.ToBinary().ToString());
        Constants.SetUserPower(currentUserPower);

        //SET SECONDS
        totalSeconds = (PowerRefillTime * 60) - ((minutes*60) + seconds);

        Constants.SetUserPowerSeconds(totalSeconds);
        Constants.SetDailyBonusDontShowAgain(1);
        Constants.SetGoToNextLevel(0);
    }

    void OnApplicationQuit()
    {
        SetPreferences();
    }

    /// <summary>
    /// Resuming reruns the startup calculation, so time in the background counts toward refill.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            oldDate = DateTime.Now;
            SetPreferences();
        }
        else
        {
            CalculateSeconds();
            RefreshTimeData();
        }
    }
}
