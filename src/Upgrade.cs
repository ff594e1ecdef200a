/*
 * Holds an upgrade's cost and amount as inspector data, without behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour
{
    public int upgradeCost = 0;
    public float upgradeAmount = 0f;
}
