/*
 * Holds a chapter's unlock data: stars required and earned, unlock and ready flags, a coming-soon
 * flag and its objects. The runtime state fields are hidden from the Inspector.
 */
using UnityEngine;

public class Chapter : MonoBehaviour {

	[HideInInspector]
	public bool readyToUnlock;
	[HideInInspector]
	public bool chapterUnlocked;
	[HideInInspector]
	public int starsEarned = 0;

    public bool isComingSoon = false;
	public int starsRequired;
	public GameObject chapterObject;
    public GameObject chapterLockedUIObject;
}
