/*
 * Holds the Inspector data for one bow: its stats, upgrades, name, upgrade level, unlock state,
 * unlock price and object. The power value is limited to 0–1.
 */
using UnityEngine;

public class BowEconomy : MonoBehaviour {

	[Header("Statistics")]
	public float attack;
	public float speed;
	public float stability;
	public float convergent;
	[Range(0,1)]
	public float power;

	[Header("Upgrades")]
	public Upgrade[] upgrades;


	[Header("Strings")]
	public string WeaponName;


	[Header("Settings")]
	public int currentUpgrade;
	public bool isUnlocked;
    public int bowUnlockPrice;
    public GameObject bowObject;
}
