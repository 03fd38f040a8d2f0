using UnityEngine;

/*
 * Knockbackable object: This class is intended to be applied to characters that are knocked back based on the weapon
 * hit, it becomes a secondary Character movement.  This is separate from the rigidbody or character physics engines
 * Tasks:
 * 		Allows for the moving of characters based on hits an attributed characteristics (character controller and rigidbody are the movement types)
 * 		Characteristics include mass and frictional forces per tick of the game
 */
public class Knockbackable : MonoBehaviour
{
		public enum MovementType
		{
				Character_Controller = 0,
				RigidBody = 1
		};

		public MovementType type;
		Rigidbody rigid;
		CharacterController controller;
		public float mass;
		public float friction;

		Vector3 knockbackDir = Vector3.zero;
		float currentSpeed = 0f;


		// Tasks: Matches the object to the attribute of the engine that is controlling it
		void Start ()
		{
				switch (type) {
				case MovementType.Character_Controller:
						controller = GetComponent<CharacterController> ();
						break;
				case MovementType.RigidBody:
						rigid = rigidbody;
						break;
				}
		}

		/*Tasks:
		 * 		Moves the character depending on the parameters
		 * 		Slows the character from movement to stop the KO position
		 */
		void Update ()
		{
				if (currentSpeed > 0) {
						switch (type) {
						case MovementType.Character_Controller:
								// Moves currentSpeed units along the direction each frame, with no
								// time scaling, and slows by friction per second.
								controller.Move (currentSpeed * knockbackDir);
								break;
						case MovementType.RigidBody:
						
								rigid.MovePosition (rigid.position + currentSpeed * knockbackDir);
								break;
						}
						
						currentSpeed -= friction * Time.smoothDeltaTime;
				} else {
						// Clamps to zero so a negative leftover speed never moves the object
						// backward.
						currentSpeed = 0;
				}
		}

		/*
		 * Tasks: 
		 * 		Adds a knockback force
		 */
		public void AddKnockBack (Vector3 force)
		{
				// Turns the current speed back into momentum, adds the force, then divides by
				// mass; for example, mass 2 at rest pushed with (4,0,0) gives speed 2 along +x. A
				// zero total gives a zero division.
				Vector3 newVel = currentSpeed * mass * knockbackDir + force;
				currentSpeed = newVel.magnitude;
				knockbackDir = newVel / currentSpeed;
				currentSpeed /= mass;
		}
}
