/*
 * Scripts a level sequence. Reaching a marked position shows two drones. Destroying them opens the
 * main gate and activates the listed enemies. The gate comes from the gameplay handler on enable,
 * so gsh must already be set. LevelModel calls DestroyedDrones on progressive levels.
 */
using UnityEngine;

public class LevelDesigner : MonoBehaviour
{
	public static LevelDesigner instance;

	[Header("Main Gate")]
	[HideInInspector]
	public GameObject mainGate;
	[HideInInspector]
	public Animation mainGateAnimationComponent;
	public AnimationClip openGate, closeGate;

	[Header("Drones")]
	public GameObject droneOne, droneSecond;

	[Header("Enemies")]
	public GameObject[] enemies;

	void OnEnable()
	{
		instance = this;
		mainGate = Gameplay_Script_Handler.gsh.mainGate;
		mainGateAnimationComponent = mainGate.GetComponent<Animation>();
	}

	public void playGateAnimation(bool isOpen = true)
	{
		mainGateAnimationComponent.Play(isOpen ? openGate.name : closeGate.name);
	}

	public void ReachedMarkedPosition()
	{
		droneOne.SetActive(true);
		droneSecond.SetActive(true);
	}

	public void DestroyedDrones()
	{
		playGateAnimation();

		for (int i = 0; i < enemies.Length; i++)
		{
			enemies[i].SetActive(true);
		}
	}
}
