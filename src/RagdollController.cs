/*
 * At start, scales each rigidbody here and below by totalMass: 0.2 becomes 20 at the default.
 */
using UnityEngine;

public class RagdollController : MonoBehaviour {
	public float totalMass = 100;
	// Use this for initialization
	void Start () {
		Rigidbody[] rbs = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rb in rbs) {
			rb.mass = rb.mass*totalMass;
		}
	}
}
