/*
 * Plays the player's legacy Animation clips under a simple priority scheme. It also twists the
 * hips toward the movement direction while the spine twists back, so the legs follow travel and
 * the torso keeps facing forward. setMovementAnimation picks walk, run or sprint from horizontal
 * speed and sets twist targets and playback speed. Update eases the stored rotations toward those
 * targets, and LateUpdate writes them onto the bones while a movement clip plays. play replaces a
 * running clip only when nothing is playing or the new priority is higher.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour {
	
	public string sprintAnimation = "Sprint";
	public string walkAnimation = "Walk";
	public string runAnimation = "jog";
	public string jumpForwardsAnim = "JumpForwards";
	public string jumpSideAnim = "jumpSide";
	public string jumpBackAnim = "jumpBack";
	/// <summary>
	/// Defaults to the same clip name as jumpBackAnim.
	/// </summary>
	public string fallAnim = "jumpBack";
	public string attackAnim = "attackForwards";
	
	public float sprintSpeed = 4;
	public float runSpeed = 3;
	
	public float legRotationSpeed = 5;
	
	public float sprintNormalSpeed = 5.5f;
	public float runNormalSpeed = 3.7f;
	public float walkNormalSpeed = 1.1f;

	static float movementDotEpsilon = 0.01f;
	
	static float SIDE_NUDGE = 0.1f;
	
	/// <summary>
	/// Higher numbers win in play. FALL_PRIORITY is never assigned, so it is zero and a fall clip
	/// starts only when no clip is playing.
	/// </summary>
	int ATTACK_PRIORITY = 4;
	int JUMP_PRIORITY = 2;
	int MOVE_PRIORITY = 1;
	int FALL_PRIORITY;
	
	int currentPriority;
	
	Animation animationPlayer;
	
	Transform playerObj;
	
	public string rootName = "metarig/hips";
	public string upperName = "metarig/hips/spine";
	Transform root;
	Transform upperBody;
	Quaternion initialRoot;
	Quaternion initialUpper;
	Quaternion rootRotation;
	Quaternion desiredRootRotation;
	Quaternion upperBodyRotation;
	Quaternion desiredUpperBodyRotation;
	
	// Use this for initialization
	void Start () {
		animationPlayer = GetComponent<PlayerId>().playerObject.GetComponent<Animation>();
		playerObj = transform;
		root = animationPlayer.transform.Find(rootName);
		upperBody = animationPlayer.transform.Find(upperName);
		// Rest-pose local rotations serve as the base every time new twist targets are computed,
		// so twists never accumulate.
		initialRoot = desiredRootRotation = rootRotation = root.localRotation;
		initialUpper = desiredUpperBodyRotation = upperBodyRotation = upperBody.localRotation;
	}
	
	// Update is called once per frame
	void Update () {
		// Re-fetched each frame from PlayerId's playerObject, so a change of that object is picked
		// up.
		animationPlayer = GetComponent<PlayerId>().playerObject.GetComponent<Animation>();
		// Slerp with t = legRotationSpeed * dt covers a fraction of the remaining turn each frame;
		// at speed 5 and 0.02 s, that is 10% per frame.
		rootRotation = Quaternion.Slerp(rootRotation, desiredRootRotation, legRotationSpeed * Time.smoothDeltaTime);
		upperBodyRotation = Quaternion.Slerp(upperBodyRotation, desiredUpperBodyRotation, legRotationSpeed * Time.smoothDeltaTime);
	}
	
	public void setMovementAnimation(Vector3 movement, bool sprintCapable)
	{
		string anim = null;
		Vector3 horMovement = new Vector3(movement.x, 0, movement.z);
		Vector3 horForward = Vector3.Normalize(new Vector3(playerObj.forward.x, 0, playerObj.forward.z));

		float magnitude = horMovement.magnitude;
		
		// Below 0.1 units, the walk clip is held frozen at speed 0 as the idle pose.
		if(horMovement.magnitude < 0.1)
		{
			animationPlayer[walkAnimation].speed = 0;
			animationPlayer[runAnimation].speed = 0;
			animationPlayer[sprintAnimation].speed = 0;
			
			// The walk clip takes over from a run or sprint at the same priority.
			if(animationPlayer.IsPlaying(runAnimation) || animationPlayer.IsPlaying(sprintAnimation))
			{
				currentPriority = 0;
			}
			play (walkAnimation, false, MOVE_PRIORITY);
			return;
		}
		
		float speedRatio;
		// Magnitude 3.5 without sprint falls to jog, since it is at least runSpeed 3, with
		// speedRatio 3.5 / 3.7 ≈ 0.95.
		if(sprintCapable && magnitude >= sprintSpeed)
		{
			anim = sprintAnimation;
			speedRatio = magnitude / sprintNormalSpeed;
		}
		else if(magnitude >= runSpeed)
		{
			anim = runAnimation;
			speedRatio = magnitude / runNormalSpeed;
		}
		else
		{
			anim = walkAnimation;
			speedRatio = magnitude / walkNormalSpeed;
		}

		horMovement.Normalize();
		animationPlayer[anim].speed = 1;
		
		// Three cases by the dot of facing and movement: mostly forward (above 0.01), nearly
		// perpendicular, or backward, where movement is mirrored and the clip plays reversed.
		if(Vector3.Dot(horForward, horMovement) > movementDotEpsilon)
		{
			float angle = Vector3.Angle(horForward, horMovement);
			
			// The sign of the cross product's y turns the unsigned angle into a signed turn about
			// world up.
			if(Vector3.Cross(horForward, horMovement).y < 0)
			{
				angle *= -1;
			}
			
			// The root gets +angle and the spine -angle from rest, so the legs turn toward travel
			// while the upper body cancels the turn.
			root.localRotation = initialRoot;
			root.RotateAround(root.position, Vector3.up, angle);
			desiredRootRotation = root.localRotation;
		
			upperBody.localRotation = initialUpper;
			upperBody.RotateAround(upperBody.position, Vector3.up, -angle);
			desiredUpperBodyRotation = upperBody.localRotation;
			reverseAnimation(anim, false);
		}
		else if(Mathf.Abs(Vector3.Dot(horForward, horMovement)) < movementDotEpsilon)
		{
			// Exactly sideways input is nudged slightly forward so the angle stays under 90
			// degrees; pure right becomes about 84 degrees.
			horMovement += horForward * SIDE_NUDGE;
			
			float angle = Vector3.Angle(horForward, horMovement);
			
			if(Vector3.Cross(horForward, horMovement).y < 0)
			{
				angle *= -1;
			}

			root.localRotation = initialRoot;
			root.RotateAround(root.position, Vector3.up, angle);
			desiredRootRotation = root.localRotation;
		
			upperBody.localRotation = initialUpper;
			upperBody.RotateAround(upperBody.position, Vector3.up, -angle);
			desiredUpperBodyRotation = upperBody.localRotation;
			reverseAnimation(anim, false);
		}
		else
		{
			// Mirroring measures the angle to the opposite direction, so walking straight back
			// gives 0 degrees and a reversed clip.
			horMovement = new Vector3(-horMovement.x, 0, -horMovement.z);
			float angle = Vector3.Angle(horForward, horMovement);
			
			if(Vector3.Cross(horForward, horMovement).y < 0)
			{
				angle *= -1;
			}
			root.localRotation = initialRoot;
			root.RotateAround(root.position, Vector3.up, angle);
			desiredRootRotation = root.localRotation;
		
			upperBody.localRotation = initialUpper;
			upperBody.RotateAround(upperBody.position, Vector3.up, -angle);
			desiredUpperBodyRotation = upperBody.localRotation;

			reverseAnimation(anim, true);
		}
		
		// Resetting currentPriority to 0 when switching between gaits lets play replace one
		// movement clip with another of equal priority.
		if(currentPriority < MOVE_PRIORITY || (anim == walkAnimation && (animationPlayer.IsPlaying(runAnimation) || animationPlayer.IsPlaying(sprintAnimation))))
		{
			currentPriority =0;
		}
		if(currentPriority < MOVE_PRIORITY || (anim == runAnimation && (animationPlayer.IsPlaying(sprintAnimation) || animationPlayer.IsPlaying(walkAnimation))))
		{
			currentPriority = 0;
		}
		if(currentPriority < MOVE_PRIORITY || (anim == sprintAnimation && (animationPlayer.IsPlaying(runAnimation) || animationPlayer.IsPlaying(walkAnimation))))
		{
			currentPriority = 0;
		}

		// The reverse flag is read from the speed that reverseAnimation just set; the final speed
		// is then scaled by speedRatio, keeping its sign.
		play (anim, animationPlayer[anim].speed < 0, MOVE_PRIORITY);
		animationPlayer[anim].speed = animationPlayer[anim].speed * speedRatio;
	}
	
	public void setJumpAnimation(Vector3 direction)
	{
		// A dot above 0.5 means within 60 degrees of facing, and below -0.5 within 60 degrees of
		// backward. Otherwise the side clip plays, reversed when the jump points against
		// playerObj.right.
		if(Vector3.Dot(playerObj.forward, direction) > 0.5)
		{
			play(jumpForwardsAnim, false, JUMP_PRIORITY);
		}
		else if(Vector3.Dot(playerObj.forward, direction) < -0.5)
		{
			play(jumpBackAnim, false, JUMP_PRIORITY);
		}
		else
		{
			bool rightSide = Vector3.Dot(playerObj.right, direction) < 0;
			
			play(jumpSideAnim, rightSide, JUMP_PRIORITY);
		}
	}
	
	public void setFallAnimation()
	{
		play(fallAnim, false, FALL_PRIORITY);
	}
	
	public void setAttackAnimation()
	{
		play(attackAnim, false, ATTACK_PRIORITY);
	}
	
	public void setAimAnimation(Vector3 targetPosition)
	{
		
	}
	
	public void setReviveAnimation()
	{
		
	}
	

	/// <summary>
	/// Runs after animation has posed the bones, so the stored twists overwrite the clip's hip and
	/// spine rotations.
	/// </summary>
	void LateUpdate()
	{
		if(animationPlayer.IsPlaying(walkAnimation) || animationPlayer.IsPlaying(runAnimation) || animationPlayer.IsPlaying(sprintAnimation))
		{
			root.localRotation = rootRotation;
			upperBody.localRotation = upperBodyRotation;
		}
	}
	

	//priorities are different for regular animations (attacks, jumps) and movement animations
	public void play(string clipName, bool reverse, int priority)
	{
		animationPlayer = GetComponent<PlayerId>().playerObject.GetComponent<Animation>();
		// Equal priority does not replace a running clip. A clip not already playing gets its
		// speed and time reset first, so reversed clips start from their end before CrossFade
		// blends them in.
		if(!animationPlayer.isPlaying || priority > currentPriority)
		{
			currentPriority = priority;
			if(!animationPlayer.IsPlaying(clipName))
			{
				if(reverse)
				{
					animationPlayer[clipName].speed = -1;
					animationPlayer[clipName].time = animationPlayer[clipName].length;
				}
				else
				{
					animationPlayer[clipName].speed = 1;
					animationPlayer[clipName].time = 0;
				}
			}
			animationPlayer.CrossFade(clipName);
		}
	}
	
	public void reverseAnimation(string clipName, bool reverse)
	{
		if(reverse)
		{
			animationPlayer[clipName].speed = -1;
		}
		else
		{
			animationPlayer[clipName].speed = 1;
		}
	}
}
