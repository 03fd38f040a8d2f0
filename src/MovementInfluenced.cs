/*
 * Sways a child object sideways in its parent's local space in response to the parent character's
 * velocity along the object's right axis, then eases it back toward its starting x position.
 */
using UnityEngine;

public class MovementInfluenced : MonoBehaviour {
	
	CharacterMovementMotion movement;
	
	float defaultX;
	float currentX;
	public float minX = -0.25f;
	public float maxX = 0.25f;
	public float growRate = 0.1f;
	public float returnRate = 0.05f;

	// Use this for initialization
	void Start () {
		defaultX = transform.localPosition.x;
		movement = transform.parent.GetComponent<CharacterMovement>().movement;
	}
	
	// Update is called once per frame
	void Update () {
		// Sideways motion pushes the offset opposite to the movement. The decay step snaps to zero
		// when it would overshoot, and the result is clamped to minX..maxX, such as -0.25 to 0.25.
		currentX -= Vector3.Dot(transform.right, movement.velocity) * growRate * Time.deltaTime;

		if(Mathf.Abs(currentX) < Mathf.Abs(currentX * returnRate * Time.smoothDeltaTime))
		{
			currentX = 0;
		}
		else
		{
			currentX -= currentX * returnRate * Time.smoothDeltaTime;
		}
		currentX = Mathf.Clamp (currentX, minX, maxX);
		transform.localPosition = new Vector3(defaultX + currentX, 
			                                      transform.localPosition.y, 
			                                      transform.localPosition.z);
	}
}
