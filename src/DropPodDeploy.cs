using UnityEngine;

/*
 * The DropPodDeploy moves the Drop Pods down until it hits something 
 * at which point it deletes the pod and instantiates the soldiers that
 * were contained within
 * Tasks:
 * 		Allows for downward movement based on a speed constant or to parent object
 * 		Spawns the soldiers within the drop pod upon impact and with a specific rotation constant
 * 		Looks for where the pod hits
 */
public class DropPodDeploy : MonoBehaviour
{
		public Transform[] newObjects; // soldiers to be instantiated
		public float speed = -1f; // the value the pod moves by on the y axis each tick
		public bool realign; // should the soldiers spawn in reference to the pod angle

		private Transform dropPod; // the rigidbody/transform that actually moves

		void Start ()
		{
				dropPod = GetComponent<Transform> ();
		}

		void Update ()
		{
				// Moves by speed units every frame, with no time scaling, so the fall rate depends
				// on frame rate; with a negative speed the pod drops along its local y axis.
				dropPod.Translate (new Vector3 (0, speed, 0));
		}

		/*
		 * Tasks: 
		 * 		Deploys the soldiers with either this object's rotation or nothing
		 */
		public void collide(){
				// Every soldier spawns at the pod's centre; with realign off they spawn upright
				// whatever the pod's angle.
				if (newObjects != null) {
						Quaternion rot;
						if(realign) {
								rot = transform.rotation;
						} else {
								rot = Quaternion.identity;
						}
						foreach (Transform t in newObjects) {
								Instantiate (t, dropPod.position, rot);
						}
						newObjects = null;
				}
				// The pod is gone only at the end of the frame, so the emptied list lets the
				// soldiers out only once, on the first collision.
				Destroy (dropPod.gameObject);
		}

		/*
		 * Tasks:
		 * 		Calls the collide when the drop pod lands
		 */
		void OnCollisionEnter (Collision enter)
		{
				// Any collision at all counts as landing, including contact with another object on
				// the way down.
				collide ();
		}
}
