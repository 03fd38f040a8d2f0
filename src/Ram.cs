using UnityEngine;

//Damage on collision, similar to a punch
public class Ram : MonoBehaviour
{
	//Amount of damage damages on hurt
	public int damage;
	//... and how much force is applied to them (in the direction faced when
	//entering the collision)
	public float collisionForce;

	private float FLAT_MODIFY = 1.0F;
	private float UP_MODIFY = 1.0F;
	
	void OnCollisionEnter(Collision other)
	{
		collisionFunction(other.collider);
	}

	void OnTriggerEnter(Collider other)
	{
		collisionFunction(other);
	}

	void collisionFunction(Collider other)
	{
		// Skip the object this ram is attached to so it never damages its own carrier.
		if (other.transform == transform.parent)
			return;
		
		Destructable destructable = other.gameObject.GetComponent<Destructable>();
		if (destructable) {
			Transform hitTransform = destructable.ChangeHP(-damage);
			Rigidbody rb = null;
			// Prefer the transform ChangeHP reports, then the collider's own body, for the push.
			if (hitTransform) {
				rb = hitTransform.rigidbody;
			} else if (other.rigidbody) {
				rb = other.rigidbody;
			}

			if (rb && ! rb.isKinematic) {
				rb.AddForce(transform.forward*collisionForce);
			} else if (hitTransform) {
				Rigidbody[] rbs = hitTransform.GetComponentsInChildren<Rigidbody>();
				foreach (Rigidbody childrb in rbs) {
					childrb.AddForce(transform.forward*collisionForce);
				}
			}
			
		}
		
		PlayerHealth hp = other.gameObject.GetComponent<PlayerHealth>();
		if (hp) {
			// Knockback is the forward direction plus an upward lift, each scaled by
			// collisionForce, so players are tossed up as well as back.
			hp.AddKnockBack(collisionForce*(transform.forward*FLAT_MODIFY + Vector3.up*UP_MODIFY));
			hp.ChangeHP(-damage);
		}
	}
	
}
