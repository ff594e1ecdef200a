/*
 * Counts a level timer down by one each second while not stopped, shows it as seconds or mm:ss,
 * and blinks it every half second. It beeps on the first two ticks and again whenever the value is
 * under 5. A separate half-second check fails the level once the value reaches 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TimeScript : MonoBehaviour
{
    #region Fields

    float minutes;
    float seconds;
    float temp;
    public Text TimerText;

    public float TimerVal;

    public bool mm_ss;
    public bool Stop;
    public bool initalized;
    private int counter;

    #endregion

    private void Start()
    {
        TimerText = Gameplay_Script_Handler.gsh.timerText;
        if (!TimerText.transform.parent.gameObject.activeInHierarchy)
        {
            TimerText.transform.parent.gameObject.SetActive(true);
        }
        // With mm_ss, 125 shows as 02:05; the coroutines started in OnEnable yield before touching
        // TimerText, so Start has set it first.
        TimerText.text = mm_ss ? string.Format("{0:00}:{1:00}", Mathf.Floor(TimerVal / 60f), TimerVal % 60f) : TimerVal.ToString();
    }

    private void OnEnable()
    {
        counter = 0;
        StartCoroutine(TimeCounter());
        StartCoroutine(delayedLevelFail());
        StartCoroutine(Blink());
    }

    IEnumerator TimerStart()
    {
        yield return new WaitForSeconds(3);
        StartCoroutine(TimeCounter());
    }

    IEnumerator TimeCounter()
    {
        yield return new WaitForSeconds(1);
        counter++;
        // counter < 3 limits this beep to the first two ticks after each enable.
        if (counter < 3 && SoundManager.instance != null && !Stop && SoundManager.instance.beep != null)
            SoundManager.instance.beepSound();

        if (!Stop)
        {
            TimerVal = TimerVal - 1f;
        }

        if (mm_ss)
        {
            minutes = Mathf.Floor(TimerVal / 60f);
            seconds = TimerVal % 60f;
            if (!Stop)
                TimerText.text = string.Format("{0:00}:{1:00}", minutes, seconds).ToString();
        }

        else
        {
            if (!Stop)
                TimerText.text = TimerVal.ToString();
        }

        if (TimerVal < 5)
        {
            TimerText.color = Color.red;
            if (SoundManager.instance != null && !Stop && SoundManager.instance.beep!=null)
                SoundManager.instance.beepSound();
            
        }

        // Restarts itself every second; Stop freezes the value and text but not this loop.
        StartCoroutine(TimeCounter());
    }

    IEnumerator Blink()
    {
        while (true)
        {
            yield return new WaitForSeconds(.5f);
            TimerText.enabled = !TimerText.enabled;
        }
    }

    IEnumerator delayedLevelFail()
    {
        yield return new WaitForSeconds(.5f);
        if (TimerVal <= 0)
        {
            // Stop halts the countdown, and beepSound(true) stops the beep channel before the fail
            // dialog opens; this check then ends instead of rescheduling.
            Stop = true;
            if (SoundManager.instance != null)
                SoundManager.instance.beepSound(true);
            Gameplay_Script_Handler.gsh.level_fail_dailoug(true);
            TimerText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(delayedLevelFail());
        }
    }
}
