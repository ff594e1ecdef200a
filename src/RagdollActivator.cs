/*
 * On its first collision, ragdolls every CharacterDamage in the scene, counting each one as a
 * kill.
 */
using UnityEngine;

public class RagdollActivator : MonoBehaviour
{
	bool once = false;
	void OnCollisionEnter(Collision other)
	{
		if (!once)
		{
			once = true;
			CharacterDamage[] allEnemies = FindObjectsOfType<CharacterDamage>();
			Gameplay_Script_Handler.gsh.EnableRagdolls(allEnemies);
		}
	}
}
