/*
 * Holds the Inspector data for one arrow: its combat stats, upgrades, display text, upgrade level,
 * unlock state, price and scene object. It has no behaviour.
 */
using UnityEngine;

public class ArrowEconomy : MonoBehaviour {

	[Header("Statistics")]
	public float attack;
	public float critical;

	[Header("Upgrades")]
	public Upgrade[] upgrades;

	[Header("Strings")]
	public string WeaponName;
	public string WeaponDescriptionHeading;
	public string WeaponDescription;

	[Header("Settings")]
	public int currentUpgrade;
	public bool isUnlocked;
    public int arrowPrice;
    public GameObject arrowObject;
}
