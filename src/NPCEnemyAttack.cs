/*
 * Base for enemy attack behaviours; NPCEnemyAI calls Attack with its current target while
 * engaging.
 */
using UnityEngine;

abstract public class NPCEnemyAttack : MonoBehaviour {
	public abstract void Attack(Transform target);
}
