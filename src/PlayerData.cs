/*
 * Holds a user level, its progress, and a power cap that defaults to eight.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour
{
    public int userLevel;
    public int userLevelProgress;
    public int maxUserPower = 8;
}
