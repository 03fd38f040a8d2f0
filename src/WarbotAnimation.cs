using UnityEngine;

//Animation for the walking robots, works similar to the player animations.
//Sets walking speed
public class WarbotAnimation : MonoBehaviour {
	
	public AnimationClip walkAnimation;
	public Animation animationPlayer;
	
	public float normalSpeed=1.0f;


	private Vector3 lastPosition;

	// Use this for initialization
	void Start () {
		lastPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Speed is worked out from frame movement, so teleports show up as spikes.
		float currentSpeed = Vector3.Magnitude(transform.position-lastPosition)/Time.smoothDeltaTime;
		lastPosition = transform.position;
		//Sometimes the speed is odd, so if it's outside normal bounds, don't do anything.
		//... otherwise do stuff.
		if (currentSpeed!=float.PositiveInfinity && currentSpeed!=float.NegativeInfinity) {
			// The walk plays faster as the robot moves faster, e.g. speed 2 at normalSpeed 1 plays
			// twice as fast.
			animationPlayer [walkAnimation.name].speed = currentSpeed/normalSpeed;
		}
		
	}
}
