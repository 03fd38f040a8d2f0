using UnityEngine;

/*
 * BulletMovement flies a bullet along its forward direction; HomingBullet only turns it
 * Tasks:
 * 		Moves the bullet at its speed until its life runs out
 * 		Casts a ray over each step, within layerMask, to find what it hits
 * 		Damages a player (with knockback) or a destructable, pushes a rigidbody, and removes the bullet
 */
public class BulletMovement : MonoBehaviour
{
		public float speed = 30f; // units the bullet flies each second
		public float life = 3f; // seconds before the bullet is removed
		public int damage = 10; // damage dealt to what it hits
		public float impactForce = 100f; // the push given to a rigidbody it hits
		public float knockback = 0.2f; // the knockback given to a player it hits
		public int layerMask = 0; // the layers it can hit; 0 leaves out the players and their bullets

		private RaycastHit hitInfo;

		void Start ()
		{
				if (layerMask == 0) {
						layerMask = ~((1 << LayerMask.NameToLayer ("Player")) | (1 << LayerMask.NameToLayer ("PlayerBullet")));
				}
		}

		/*
		 * Tasks:
		 * 		Counts down the life of the bullet
		 * 		Hits the first thing on the way of this step, or moves on
		 */
		void Update ()
		{
				life -= Time.smoothDeltaTime;
				if (life <= 0) {
						Destroy (gameObject);
						return;
				}

				float step = speed * Time.smoothDeltaTime;
				if (Physics.Raycast (transform.position, transform.forward, out hitInfo, step, layerMask)) {
						Hit (hitInfo);
						Destroy (gameObject);
				} else {
						transform.position += transform.forward * step;
				}
		}

		/*
		 * Tasks:
		 * 		Damages and knocks back a player, or damages a destructable
		 * 		Pushes the rigidbody that was hit, or the wreck that the hit left
		 */
		private void Hit (RaycastHit hit)
		{
				PlayerHealth player = hit.collider.GetComponent<PlayerHealth> ();
				if (player) {
						player.AddKnockBack (transform.forward * knockback);
						player.ChangeHP (-damage);
				}

				Transform destructed = null;
				Destructable target = hit.collider.GetComponent<Destructable> ();
				if (target) {
						destructed = target.ChangeHP (-damage);
				}

				Rigidbody body = destructed ? destructed.rigidbody : hit.rigidbody;
				if (body && !body.isKinematic) {
						body.AddForceAtPosition (transform.forward * impactForce, hit.point);
				}
		}
}
