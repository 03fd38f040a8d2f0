using UnityEngine;

/*
 * The settings and the current velocity of a character's movement
 */
[System.Serializable]
public class CharacterMovementMotion
{
		public float walkSpeed = 3.5f; // speed at full input
		public float sprintSpeed = 6f; // speed at full input while sprinting
		public float sprintStaminaCost = 40f; // stamina spent each second of sprinting
		public float jumpSpeed = 6f; // upward speed a jump starts with
		public float gravity = 20f; // downward acceleration while in the air

		[System.NonSerialized]
		public Vector3 velocity; // the current velocity
}
