/*
 * Shows a row of daily reward buttons, lets the player claim the current one and records the claim
 * in PlayerPrefs through Constants. When enabled, it waits one second and fills in every button's
 * icons and amount label. It then uses the stored last-claim time and
 * TimeManagement.instance.bonusTimeDifference to decide whether to show the panel and which bonus
 * is current. Clicking the button calls GiveBonus, which pays through EconomyManager, stores the
 * claim time and next index, and hides the panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class DailyBonus : MonoBehaviour
{
    
    public GameObject dailyBonusUIObject;

    // Icons
    public Sprite cashImageEffect;
    public Sprite goldImageEffect;

    public Sprite cashSprite01;
    public Sprite cashSprite02;

    public Sprite goldSprite01;
    public Sprite goldSprite02;
    
    // Bonus List
    [SerializeField]
    public Bonus[] dailyBonuses;
    /// <summary>
    /// Index of the bonus that can be claimed now; ArrangeCurrentBonus leaves only that button
    /// interactable.
    /// </summary>
    private int currentBonus;

    // SETUP
    void OnEnable()
    {
        StartCoroutine(StartTheProcess());
    }

    IEnumerator StartTheProcess()
    {
        // The one-second wait also runs again each time ResetDailyBonus restarts this coroutine.
        yield return new WaitForSeconds(1.0f);

        // Prepare all bonuses
        PrepareAllBonuses();

        // Check if the Daily Bonus can be displayed
        if (Constants.GetDailyBonusDontShowAgain() == 1)
        {
            // Setup current
            if (PlayerPrefs.HasKey(Constants.DAILY_BONUS_LAST_TIME))
            {
                // Days is a whole number, so this range means exactly one day: the stored next
                // index is offered. Two or more days reset the row, and zero days shows nothing.
                if (TimeManagement.instance.bonusTimeDifference.Days > 0 && TimeManagement.instance.bonusTimeDifference.Days < 2)
                {
                    SetupBonus(Constants.GetDailyBonusNumber());
                }else if(TimeManagement.instance.bonusTimeDifference.Days > 1)
                {
                    ResetDailyBonus();
                }
            }
            else
            {
                // With no stored claim time, as on a first run or after the last bonus in the row
                // was claimed, bonus 0 is offered.
                SetupBonus(0);
            }
        }
    }


    // SETUP CURRENT
    void SetupBonus(int bonusNumber)
    {
        currentBonus = bonusNumber;
        dailyBonusUIObject.SetActive(true);

        // The panel is activated first, then the buttons are tinted for the chosen index.
        ArrangeCurrentBonus();
    }

    void ResetDailyBonus()
    {
        // Clearing the number and the time key before rerunning sends the next pass into the
        // no-key branch, so bonus 0 is shown after another one-second wait.
        Constants.SetDailyBonusNumber(0);
        PlayerPrefs.DeleteKey(Constants.DAILY_BONUS_LAST_TIME);
        StartCoroutine(StartTheProcess());
    }

    // ARRANGE ALL
    void PrepareAllBonuses() // Prepares all the bonus buttons icons and text
    {
        for(int i = 0; i < dailyBonuses.Length; i++)
        {
            // Child 0 holds the effect image, its child 0 the item icon and its child 2 the amount
            // Text; the button objects must keep this hierarchy.
            dailyBonuses[i].bonusButton.transform.GetChild(0).GetComponent<Image>().sprite = (dailyBonuses[i].bonusType == BonusType.Cash ? cashImageEffect : goldImageEffect);
            // Entries in the first half of the array get the 01 sprite and the rest get 02. With 7
            // bonuses, Length/2 is 3, so indices 0 to 2 use 01 and indices 3 to 6 use 02.
            dailyBonuses[i].bonusButton.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = dailyBonuses[i].bonusType == BonusType.Cash ? (i < dailyBonuses.Length/2 ? cashSprite01 : cashSprite02) : (i < dailyBonuses.Length / 2 ? goldSprite01 : goldSprite02);

            dailyBonuses[i].bonusAmountText = dailyBonuses[i].bonusButton.transform.GetChild(0).GetChild(2).GetComponent<Text>();
            dailyBonuses[i].bonusAmountText.text = dailyBonuses[i].bonusAmount.ToString();
        }
    }


    // ARRANGE CURRENT
    void ArrangeCurrentBonus() // Manages current bonus
    {
        Color colorToSet = Color.black;
        // Buttons other than the current one are tinted black at 0.67 alpha so they appear faded.
        colorToSet.a = 0.67f;

        for (int i = 0; i < dailyBonuses.Length; i++) // Make current bonus normal and others faded
        {
            dailyBonuses[i].bonusButton.interactable = (i == currentBonus);
            SetColor((i == currentBonus), i, (i == currentBonus)? Color.white : colorToSet);
        }
    }

    void SetColor(bool isColor, int index, Color newColor)
    {
        dailyBonuses[index].bonusButton.GetComponent<Image>().color = newColor;

        // GetComponentsInChildren also returns the button's own Image, so the root gets the same
        // color again. Hiding child 0 then removes the effect image from every button except the
        // current one.
        Image[] component = dailyBonuses[index].bonusButton.transform.GetComponentsInChildren<Image>();

        for (int i = 0; i < component.Length; i++)
        {
            component[i].color = newColor;
        }

        dailyBonuses[index].bonusButton.transform.GetChild(0).GetComponent<Image>().enabled = isColor;
    }



    // ON BUTTON CLICK TAKE BONUS
    public void GiveBonus(int bonusID)
    {

        // Play Sound
        if (SoundManager.instance != null)
        {
            SoundManager.instance.buttonClickSound();
        }

        // Cash pays through AddCashAnimation and Gold pays through AddCoinsAnimation.
        switch (dailyBonuses[bonusID].bonusType) // Give the bonus depending on bonus type
        {
            case BonusType.Cash:
                EconomyManager.instance.AddCashAnimation(dailyBonuses[bonusID].bonusAmount);
                break;
            case BonusType.Gold:
                EconomyManager.instance.AddCoinsAnimation(dailyBonuses[bonusID].bonusAmount);
                break;
        }

        // Prevent user from clicking the same button twice and update the last given time
        dailyBonuses[bonusID].bonusButton.interactable = false; 
        Constants.SetDailyBonusDontShowAgain(0); 
        // Stores the local time as DateTime.ToBinary text, which later feeds the day-difference
        // check.
        Constants.SetDailyBonusLastTime(DateTime.Now.ToBinary().ToString());

        // Increase current bonus number
        if (bonusID + 1 < dailyBonuses.Length)
        {
            // After the last bonus, the index is left unchanged and the time key is deleted
            // instead, so the next check takes the no-key branch and offers bonus 0.
            Constants.SetDailyBonusNumber(bonusID + 1);
        }
        else
        {
            PlayerPrefs.DeleteKey(Constants.DAILY_BONUS_LAST_TIME);
        }

        dailyBonusUIObject.SetActive(false); // Make bonus invisible
    }

    /// <summary>
    /// Serializable so each entry's type, amount and button can be set in the Inspector;
    /// bonusAmountText is hidden there because PrepareAllBonuses fills it from the button
    /// hierarchy.
    /// </summary>
    [Serializable]
    public class Bonus
    {
        public BonusType bonusType;
        public int bonusAmount;
        [HideInInspector]
        public Text bonusAmountText;
        public Button bonusButton;
    }

    public enum BonusType
    {
        Cash,
        Gold
    }
}
