using UnityEngine;

/*
 * Explosion is a class where when the explosion is created, all of the exceptions around it should be moved away, especially
 * soldiers and doors
 * Tasks:
 * 		Adds explosion force to rigidbodies in the area
 * 		Sets where rigidbodies should be excluded from explosion forces and damages
 */
public class Explosion : MonoBehaviour
{
		public float startExplosionSize;
		public float endExplosionSize;
		public float duration;
		public float force;
		public float upwardsMod;
		public int layerMask = 0;
		public float explosionDamagePerSecond = 40f;

		private float currentTime = 0;

		void Start ()
		{
				// removes the player layer from the explosion list
				if (layerMask == 0) {
						layerMask = ~(1 << LayerMask.NameToLayer ("Player"));
				}
		}

		/*
		 * Tasks:
		 * 		Adds a primitive explosion to the rigidbodies and destructables
		 */
		void Update ()
		{	
				currentTime += Time.smoothDeltaTime;
			
				// sets the radius of the explosion
				float currentSize = startExplosionSize * ((duration - currentTime) / duration) + endExplosionSize * (currentTime / duration);
				transform.localScale = new Vector3 (currentSize, currentSize, currentSize);
				// The overlap radius matches the scale, which assumes a mesh one unit in radius at
				// scale 1.
				Collider[] colliders = Physics.OverlapSphere (this.transform.position, currentSize, layerMask);

				// for all of the items in the radius
				foreach (Collider b in colliders) {
						Transform destructed = null;
						Rigidbody body = null;

						// computes any damage if item has a destructible component
						Destructable result = b.gameObject.GetComponent<Destructable> ();
						if (result) {
								// Damage is taken once per frame for each collider, so an object
								// with several colliders in range takes damage several times.
								destructed = result.ChangeHP (-explosionDamagePerSecond * Time.smoothDeltaTime);
						}
						if (destructed) {
								body = destructed.rigidbody;
						} else if (b.rigidbody) {
								body = b.rigidbody;
						}		

						// Objects on the "Bullet" layer take damage but are not pushed.
						if (body && !body.isKinematic && body.gameObject.layer != LayerMask.NameToLayer ("Bullet")) {
								body.rigidbody.AddExplosionForce (force, transform.position, currentSize, upwardsMod);
						}

				}


				if (currentTime > duration) {
						GameObject.DestroyObject (gameObject);
				}
		}

		void OnTriggerEnter (Collider other)
		{
		}
}
