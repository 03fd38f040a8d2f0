using UnityEngine;

//Rotation of the camera according to the user's mouse movements
public class SuperMouseLook : MonoBehaviour {

	//Sensitivity of the mouse
	public float sensitivityPower = 2.0f;
	public float sensitivityX = 15.0f;
	public float sensitivityY = 15.0f;

	public RotationAxes axes = RotationAxes.MouseXAndY;
	
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 };
	
	//Maximum rotation on each direction, in degrees
	public float minimumX = -360.0f;
	public float maximumX = 360.0f;
	public float minimumY = -60.0f;
	public float maximumY = 60.0f;

	//The starting(?)/accruing rotation. The user can only look upa nd down so much.
	private float rotationY = 0.0f;
	
	//The id this mouse is aiming for.
	private int playerId =0;

	// Use this for initialization
	void Start () {
		//Prevent objects from spinning out of control... or something.
		if (rigidbody) {
			rigidbody.freezeRotation = true;
		}
		//Find that the playerId
		PlayerId pid = GetComponent<PlayerId>();
		if (pid) {
			playerId = pid.playerId;
		} else {
			pid = transform.parent.GetComponent<PlayerId>();
			if (pid) {
				playerId = pid.playerId;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		//If both axes are active
		if (axes == RotationAxes.MouseXAndY) {
			float rotationX = transform.localEulerAngles.y + XRotation() * sensitivityX * Time.smoothDeltaTime;
			
			rotationY += YRotation()* sensitivityY * Time.smoothDeltaTime;
			// Pitch is stored apart from the transform so it can be clamped; yaw is read back each
			// frame and is never clamped.
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
		
			// Pitch is negated so that moving the mouse up looks up.
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		//Turn just around the X-Axis according to the horizontal sensitivity.
		} else if (axes == RotationAxes.MouseX) {
			transform.Rotate(0, XRotation() * sensitivityX * Time.smoothDeltaTime, 0);
		} else {
		//Turn just around the Y-Axis according to the vertical sensitivity, except clampedY
			rotationY += YRotation() * sensitivityY * Time.smoothDeltaTime;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}

	}
	//Get the x rotation, making sure it doesn't lose its sgn, with a grand eponential
	public float XRotation() {
		// Input axes are named per player, e.g. "Mouse X 1", so each player needs matching axes in
		// the input settings.
		float input = Input.GetAxis ("Mouse X " + playerId);
		// Raising the magnitude to a power keeps small moves fine and large moves fast, e.g. 0.5
		// squared gives 0.25; the sign is put back afterwards.
		float rotatePower = Mathf.Pow(Mathf.Abs(input), sensitivityPower);
		return input>0? rotatePower : -rotatePower;
	}
	//Get the y rotation, making sure it doesn't lose its sgn, with a grand eponential
	public float YRotation() {
		float input = Input.GetAxis ("Mouse Y " + playerId);
		float rotatePower = Mathf.Pow(Mathf.Abs(input), sensitivityPower);
		return input>0? rotatePower : -rotatePower;
	}
}
