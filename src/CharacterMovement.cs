using UnityEngine;

/*
 * CharacterMovement moves a player through its CharacterController from the input PlayerInput gives it
 * Tasks:
 * 		Walks in the input direction, and sprints faster while sprint is held and the stamina allows it,
 * 		spending stamina as it sprints
 * 		Jumps when grounded and falls under gravity
 * 		Takes no input while canControl is false
 * 		Plays the movement, jump and fall animations
 */
public class CharacterMovement : MonoBehaviour
{
		public bool canControl = true;
		public CharacterMovementMotion movement = new CharacterMovementMotion ();

		[System.NonSerialized]
		public Vector3 inputMoveDirection;
		[System.NonSerialized]
		public bool inputJump;
		[System.NonSerialized]
		public bool inputSprint;

		private CharacterController controller;
		private PlayerStamina stamina;
		private PlayerAnimation playerAnimation;

		void Start ()
		{
				controller = GetComponent<CharacterController> ();
				stamina = GetComponent<PlayerStamina> ();
				playerAnimation = GetComponent<PlayerAnimation> ();
		}

		/*
		 * Tasks:
		 * 		Works out the ground velocity from the input and the sprint state
		 * 		Starts a jump or keeps the character on the ground, or lets gravity pull it down
		 * 		Moves the controller by the velocity
		 */
		void Update ()
		{
				Vector3 direction = canControl ? inputMoveDirection : Vector3.zero;
				bool sprinting = canControl && inputSprint && direction != Vector3.zero && stamina.CanSprint ();
				if (sprinting) {
						stamina.ChangeStamina (-movement.sprintStaminaCost * Time.deltaTime);
				}
				Vector3 velocity = direction * (sprinting ? movement.sprintSpeed : movement.walkSpeed);

				if (controller.isGrounded) {
						if (canControl && inputJump) {
								velocity.y = movement.jumpSpeed;
								playerAnimation.setJumpAnimation (direction.normalized);
						} else {
								playerAnimation.setMovementAnimation (velocity, sprinting);
						}
				} else {
						velocity.y = movement.velocity.y;
						playerAnimation.setFallAnimation ();
				}
				velocity.y -= movement.gravity * Time.deltaTime;

				movement.velocity = velocity;
				controller.Move (velocity * Time.deltaTime);
		}
}
