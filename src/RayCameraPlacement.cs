using UnityEngine;

//Controller for the camera. Handles the camera's limits in terms of distance,
//how it reacts to collisions, the direction to aim the camera, and the like
public class RayCameraPlacement : MonoBehaviour {
	//The position the camera moves around
	public Transform location;
	
	//The current distance of the camera
	public float distance;
	//Distance from collision to not intersect
	public float collisionOffset;
	
	private RaycastHit hitInfo;
	private Vector3 newPosition;

	private Vector3 oldPosition;

	//The layers which the camera cannot pass through
	private int layerMask;

	public int CAMERA_RECEDE_RECOIL = 30;
	
	//Set the ignore layer mask and the starting position.
	void Start() {
		// Rays ignore players and player bullets so the camera only stops on scenery.
		layerMask = ~((1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("PlayerBullet")));
		oldPosition = transform.position - transform.forward*distance;
	}
	
	void Update() {
		oldPosition = location.position;
		if (Physics.Raycast(transform.position, -transform.forward, out hitInfo, distance, layerMask)) {
			// On a hit the camera sits at the hit point, pushed out along the surface normal so it
			// does not clip into it.
			newPosition = transform.position - transform.forward*hitInfo.distance + hitInfo.normal*collisionOffset;
			
		} else {
			newPosition = transform.position - transform.forward*distance;
		}

		// Moving outward eases slowly: each frame covers 1/30 of the gap, e.g. 29 parts old
		// position to 1 part new.
		if (Vector3.Magnitude(transform.position-oldPosition) <= Vector3.Magnitude(transform.position - newPosition)) {
			location.position = ((CAMERA_RECEDE_RECOIL-1)*(oldPosition)+newPosition)/CAMERA_RECEDE_RECOIL;
		} else {
			// Moving inward covers half the gap per frame, so walls pull the camera in quickly.
			location.position = (oldPosition+newPosition)/2;
		}
	}
}
