/*
 * Reparents this object under newParent on Awake or on demand, keeping its old local position and
 * rotation.
 */
using UnityEngine;

public class SnapTo : MonoBehaviour {
	
	public Transform newParent;
	// Use this for initialization
	void Awake() {
		Snap();
	}

	public void Snap() {
		Vector3 localPos = transform.localPosition;
		Quaternion localRot = transform.localRotation;
		transform.parent = newParent;
		transform.localPosition = localPos;
		transform.localRotation = localRot;
	}
}
