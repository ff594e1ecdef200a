/*
 * On each enable, resets the enemy index and either starts the tutorial objective text or
 * activates the first enemy. Later EnableNextEnemy calls activate the remaining enemies in array
 * order, each after a real-time delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyEnabler : MonoBehaviour
{
    public GameObject[] enemies;
    int currentEnemy;
    public float delayAmount;

    private void OnEnable()
    {
        currentEnemy = -1;

        if(LevelModel.instance.isTutorialLevel)
        {
            Gameplay_Script_Handler.gsh.initializeObjective_Text();
        }
        else
        {
            EnableNextEnemy();
        }
    }

    public void EnableNextEnemy()
    {
        // Once every enemy has been scheduled, further calls start nothing.
        if(currentEnemy + 1 < enemies.Length)
        {
            StartCoroutine(AddDelay());
        }
    }

    IEnumerator AddDelay()
    {
        // Counted before the wait, so a second call within the delay sees this enemy as taken.
        int next = ++currentEnemy;
        yield return new WaitForSecondsRealtime(delayAmount);

        enemies[next].SetActive(true);
    }
}
