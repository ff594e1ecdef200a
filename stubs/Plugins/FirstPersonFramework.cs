// Stand-in for the first-person shooter framework asset: the player, the bow as its weapon, the
// enemies' AI and damage, and the small components the game's scripts look up. Only the members
// the scripts use, each doing its plain work; movement, look and projectile physics are not here.
using UnityEngine;
using UnityEngine.AI;

/// <summary>The player's health and state. CameraControlComponent is the player camera's object.</summary>
public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100f;
    public float maximumHitPoints = 100f;
    public bool invulnerable;
    public bool blockState;
    public bool paused;
    public GameObject CameraControlComponent;

    /// <summary>Adds `amount` hit points, up to the maximum (the game passes isHitPointMax false,
    /// which leaves the maximum as it is).</summary>
    public void HealPlayer(float amount, bool isHitPointMax)
    {
        hitPoints = Mathf.Min(hitPoints + amount, maximumHitPoints);
    }
}

/// <summary>
/// The bow. `ammo` takes `maxAmmo` when the weapon starts. Fire() is the fire button: the first
/// press draws the bow and shows `aimObject` (the object holding the game's Breath, set by the
/// scene); the next press, or `inputControl.overrideFire` turning true, looses the arrow.
/// </summary>
public class WeaponBehavior : MonoBehaviour
{
    public int ammo;
    public int maxAmmo;
    public float maxHoldTime;
    public float minimumProjForce;
    public float projectileForce;
    public bool once;
    public GameObject aimObject;
    public InputControl inputControl;

    bool drawn;

    void Start()
    {
        ammo = maxAmmo;
    }

    void Update()
    {
        if (drawn && inputControl != null && inputControl.overrideFire)
            Loose();
    }

    public void Fire()
    {
        if (drawn)
        {
            Loose();
            return;
        }
        bool unlimited = LevelModel.instance != null && LevelModel.instance.isUnlimitedArrow;
        if (ammo <= 0 && !unlimited)
        {
            Debug.Log("No arrows left");
            return;
        }
        drawn = true;
        if (inputControl != null) inputControl.overrideFire = false;
        if (aimObject != null) aimObject.SetActive(true);
    }

    /// <summary>The aim object hides first (the game checks the ammo as it hides), then the
    /// arrow is spent and counted.</summary>
    void Loose()
    {
        drawn = false;
        if (aimObject != null) aimObject.SetActive(false);
        if (inputControl != null) inputControl.overrideFire = false;
        if (LevelModel.instance == null || !LevelModel.instance.isUnlimitedArrow) ammo--;
        if (Objective.instance != null) Objective.instance.bulletsFired++;
        Debug.Log("Arrow loosed, " + ammo + " left");
    }
}

/// <summary>An enemy's behaviour switches; disabled while the game is paused or the enemy is down.</summary>
public class AI : MonoBehaviour
{
    public bool huntPlayer;
    public bool spawned;
}

/// <summary>An enemy's health. The first time it reaches zero the enemy falls and the level counts
/// the kill.</summary>
public class CharacterDamage : MonoBehaviour
{
    float hitPoints = 100f;
    public bool dead;

    public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos, Transform attacker,
                            bool isPlayer, bool isExplosion, Rigidbody hitBody, float bodyForce)
    {
        if (dead) return;
        hitPoints -= damage;
        if (hitPoints > 0f) return;
        hitPoints = 0f;
        ActivateRagdoll();
        if (LevelModel.instance != null) LevelModel.instance.EnemiesKilled();
    }

    /// <summary>Marks the enemy dead, stops its AI, walker and NavMeshAgent, and lets its bodies
    /// fall under gravity.</summary>
    public void ActivateRagdoll()
    {
        dead = true;
        AI ai = GetComponent<AI>();
        if (ai != null)
        {
            ai.huntPlayer = false;
            ai.enabled = false;
        }
        SWS.navMove walker = GetComponent<SWS.navMove>();
        if (walker != null) walker.Stop();
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        if (agent != null) agent.enabled = false;
        foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
        {
            body.isKinematic = false;
            body.useGravity = true;
        }
    }
}

/// <summary>Touch look for the player camera; the tutorial turns it off.</summary>
public class SmoothMouseLook : MonoBehaviour { }

/// <summary>Marks the player camera's object.</summary>
public class CameraControl : MonoBehaviour { }

/// <summary>Input switches; overrideFire asks the drawn bow to loose its arrow.</summary>
public class InputControl : MonoBehaviour
{
    public bool overrideFire;
}

/// <summary>Marks a flying arrow.</summary>
public class ArrowObject : MonoBehaviour { }

/// <summary>A destruction effect, enabled when it goes off.</summary>
public class GrenadeObject : MonoBehaviour { }
