/*
 * Holds the settings for one level: what the player needs to enter it, three star objectives with
 * target amounts, a main objective text and its rewards. The hidden fields carry display state for
 * a level card. Menu copies the objectives and rewards into stored preferences, one level index at
 * a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCard : MonoBehaviour
{
    [HideInInspector]
    public bool levelStatus;
    [HideInInspector]
    public int starsEarned;
    [HideInInspector]
    public string levelLabel;
    [HideInInspector]
    public Image levelStatusImage;
    [HideInInspector]
    public Image firstStarImage;
    [HideInInspector]
    public Image secondStarImage;
    [HideInInspector]
    public Image thirdStarImage;
    [HideInInspector]
    public Transform LevelCardObject;
    [HideInInspector]
    public bool oneStarLevelObjectiveStatus, twoStarLevelObjectiveStatus, threeStarLevelObjectiveStatus;

    [Header("Level Requirements")]
    public int requiredWeaponNumber;
    public int requiredWeaponUpgrade;

    [Header("Level Objectives")]
    public string levelMainObjective;
    /// <summary>
    /// Each tier pairs a category with its amount; Menu stores the category as its int enum value
    /// under tier 0, 1 or 2.
    /// </summary>
    public Objective.ObjectiveCategory oneStarObjective;
    public int oneStarObjectiveAmount;
    public Objective.ObjectiveCategory twoStarObjective;
    public int twoStarObjectiveAmount;
    public Objective.ObjectiveCategory threeStarObjective;
    public int threeStarObjectiveAmount;

    [Header("Level Rewards")]
    public int cashReward;
    public int goldReward;
    public int userLevelReward;
}
