using UnityEngine;

/// <summary>
/// Reads the per-player input axes and buttons; axis names carry the player number, so player 2
/// reads "Horizontal2".
/// </summary>
public class PlayerInput : MonoBehaviour {
	
	CharacterMovement motor;
	FireProjectile fire;
	PlayerHealth health;
	PlayerInteract interaction;
	
	bool sprinting;
	
	/// <summary>
	/// Defaults to 1 when neither this object nor its parent has a PlayerId.
	/// </summary>
	int playerId = 1;
	
	void Awake () {
		motor = GetComponent<CharacterMovement>();
		fire = GetComponent<FireProjectile>();
		health = GetComponent<PlayerHealth>();
		
		interaction = GetComponent<PlayerInteract>();
	}
	
	void Start()
	{
		PlayerId player = GetComponent<PlayerId>();
		if(player)
		{
			playerId = player.playerId;
		}
		else
		{
		   	player = transform.parent.GetComponent<PlayerId>();
			if(player)
			{
				playerId = player.playerId;
			}
		}
	}
	
	void Update()
	{
		
		Vector3 directionVector = new Vector3(Input.GetAxis("Horizontal" + playerId), 0, 
		                                      Input.GetAxis("Vertical" + playerId));
		if (directionVector != Vector3.zero) 
		{
		    // Get the length of the directon vector and then normalize it
		  	// Dividing by the length is cheaper than normalizing when we already have the length anyway
		  	float directionLength = directionVector.magnitude;
		  	directionVector = directionVector / directionLength;
		  	
		  	// Make sure the length is no bigger than 1
		  	directionLength = Mathf.Min(1, directionLength);
		  	
		  	// Make the input vector more sensitive towards the extremes and less sensitive in the middle
		  	// This makes it easier to control slow speeds when using analog sticks
		  	directionLength = directionLength * directionLength;
		  	
		  	// Multiply the normalized direction vector by the modified length
		  	directionVector = directionVector * directionLength;
		}
		
		if(health.IsAlive())
		{		
			// Input is turned into this object's facing, so forward on the stick means forward for
			// the character.
			motor.inputMoveDirection = transform.rotation * directionVector;
			motor.inputJump = Input.GetButton("Jump" + playerId);
			sprinting = Input.GetButton("Sprint" + playerId);
			motor.inputSprint = sprinting;
		
			interaction.inputInteract = Input.GetButton ("Interact" + playerId);
		
			// The button is read while held, so holding it switches weapons every frame.
			if(Input.GetButton("NextWeapon" + playerId))
			{
				fire.SwitchWeapon();
			}
			if(Input.GetAxis ("Fire1" + playerId) != 0)
			{
				fire.fireProjectile ();
			}
		}
	}
}
