using UnityEngine;

/* Homing Bullet is a class intended to be set as only taretting the player, but it either can perform all targetting, or
 * only targetting as per the tag called
 * Tasks:
 * 		Finds the target tagged enemy and targets it
 * 		Allows for the turning of the camera towards the enemy
 * 		Leave tag as Enemy to have bullets travel at the player
 */
public class HomingBullet : MonoBehaviour
{
		public string targetTag = "Enemy";
		public float angularVelocity = 1.0f;

		private Transform target;

		// Tasks:
		// Finds the target tagged with the name
		void Start ()
		{
				float minDistance = float.MaxValue;
				GameObject[] targets = GameObject.FindGameObjectsWithTag (targetTag);
				foreach (GameObject to in targets) {
						float possibleDistance = Vector3.Distance (to.transform.position, this.transform.position);
						
						// Targets behind the bullet, where the dot product is negative, are
						// skipped.
						float thisDirects = Vector3.Dot (transform.forward, Vector3.Normalize (to.transform.position - transform.position));
						if (thisDirects < 0) {
								continue;
						}

						// Distance is weighted by how far a target lies off the firing line; one
						// straight ahead scores zero and wins whatever its distance.
						possibleDistance *= 1.0f - thisDirects;

						if (possibleDistance < minDistance) {
								minDistance = possibleDistance;
								target = to.transform;
						}
				}
		}
	
		// Tasks:
		// Turns the vector of the bullet towards the target
		void Update ()
		{
				if (target) {
						// Aims at the centre of the target's collider, so the target needs a
						// collider.
						Vector3 dir = Vector3.Normalize (target.collider.bounds.center - transform.position);
						// Slerp by a fraction of the angle each frame, so the bullet turns
						// smoothly without snapping round.
						transform.forward = Vector3.Slerp (transform.forward, dir, angularVelocity * Time.smoothDeltaTime);
				}
		}
}
