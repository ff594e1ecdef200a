/*
 * Acts as a singleton bow selector. In Awake it applies each bow's stored upgrade count to its
 * timing values. In OnEnable it activates only the saved current bow. It copies that bow's timings
 * into its own public fields, which Breath reads through instance, and its projectile settings
 * into LevelModel's current weapon.
 */
using UnityEngine;

public class BowManager : MonoBehaviour 
{
    public static BowManager instance;
    public GameObject upgradeButton;
    public GameObject joystick, runButton;


    public Bow[] bows;
    int currentBow;
    [HideInInspector]
    public float maxFillAmount;
    [HideInInspector]
    public float arrowHitTime;
    [HideInInspector]
    public float crosshairTime;
	
	void Awake()
	{
        UpgradeVariables();
	}

	void OnEnable()
	{
        // The instance is assigned here rather than in Awake, so it is only valid once this
        // component has been enabled.
        instance = this;
		// The saved index must fall inside bows, or GiveSelectedBow throws when it indexes the
		// array.
		currentBow = Constants.GetCurrentWeapon ();
        GiveSelectedBow();

	}


	void GiveSelectedBow()
    {
        for (int i = 0; i < bows.Length; i++)
        {
            // This deactivates every other bow object, so only the selected one is visible.
            bows[i].bowObject.SetActive(i == currentBow);
        }

        maxFillAmount = bows[currentBow].maxFillAmount;
        arrowHitTime = bows[currentBow].arrowHitTime;
        crosshairTime = bows[currentBow].crosshairTime;

        // The bow's arrowHitTime becomes the weapon's maximum hold time.
        LevelModel.instance.currentWeapon.maxHoldTime = arrowHitTime;
        LevelModel.instance.currentWeapon.minimumProjForce = bows[currentBow].minimumProjectileForce;
        LevelModel.instance.currentWeapon.projectileForce = bows[currentBow].projectileForce;
    }

    /// <summary>
    /// Changes the serialized values in place, so it runs once, from Awake.
    /// </summary>
    void UpgradeVariables()
    {
        for (int i = 0; i < bows.Length; i++)
        {
            // The upgrade count is read per bow index i.
            int upgrade = Constants.GetWeaponNextUpgrade (0, i);
            // The crosshair bonus is a single flat amount that applies only when the count exceeds
            // 1; it does not grow per level.
            bows[i].crosshairTime += (upgrade > 1) ? bows[i].crosshairTimeUpgradeAmount : 0;
            // Example: with arrowHitTime 2 and a step of 0.5, a count of 3 gives 0.5. A count of 4
            // gives 0, which the clamp raises to 0.5.
            bows[i].arrowHitTime -= upgrade * bows[i].arrowHitTimeUpgradeAmount;
            if (bows[i].arrowHitTime < 0.5f)
                bows[i].arrowHitTime = 0.5f;
        }
    }

    public void ChangeBow()
    {
       
    }
    

  

    public void UpgradeCurrentBow()
    {

    }

    public void Toggle(){
      

       
    }

    /// <summary>
    /// Being serializable lets the bows array be edited in the Inspector.
    /// </summary>
    [System.Serializable]
    public class Bow
    {
        public GameObject bowObject;

        [Header("Bow Statistics")]
        public float damage = 35;

        [Range(0, 1)]
        public float maxFillAmount = 0.33f;
        public float arrowHitTime = 2;
        public float crosshairTime = 2;

        [Header("Weapon Upgrade Settings")]
        public float arrowHitTimeUpgradeAmount = 0.5f;
        public float crosshairTimeUpgradeAmount = 0.5f;

        [Header("Projectile Settings")]
        public float minimumProjectileForce = 1.5f;
        public float projectileForce = 8;
    }

}
