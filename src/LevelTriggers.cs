/*
 * While the player is inside the trigger, hides its mesh and shows the planting button; leaving
 * restores both. PlayerTriggered ends the level through the handler, as complete for Complete and
 * as failed for Fail. Stay does nothing.
 */
using System.Collections;
using UnityEngine;

public class LevelTriggers : MonoBehaviour
{
	public TypeOfTrigger type;
	public GameObject BombPlantingBtn;

	public LevelModel _currentLevel;
	public enum TypeOfTrigger
	{
		Complete,
		Fail,
		Stay
	}

	//Events
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			GetComponent<MeshRenderer>().enabled = false;
			BombPlantingBtn.SetActive(true);
		}
	}
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			GetComponent<MeshRenderer>().enabled = true;
			BombPlantingBtn.SetActive(false);
		}
	}

	public void PlayerTriggered()
	{
		if (type == TypeOfTrigger.Complete)
		{
			Gameplay_Script_Handler.gsh.AllEnemiesKilled();
		}
		else if (type == TypeOfTrigger.Fail)
		{
			Gameplay_Script_Handler.gsh.PlayerDied();
		}
	}

	IEnumerator ReachedDestination()
	{
		yield return new WaitForSeconds(0.5f);
		_currentLevel = LevelModel.instance;
	}
}
