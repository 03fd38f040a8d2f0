using UnityEngine;

/*
 * The Dropship Deploy class spawns enemies at a relative height or based on
 * whether the asset has a certain HP, as well as takes care of the back door animation
 * Tasks:
 * 		Spawns the enemies on if they are above a certain height or if the health 
 * 		gets less than a certain amount
 * 		Closes the door upon spawning an entity in and reopens it after 
 * 		a specified amount of time
 * 		If players wipe out the enemy forces, then restocks a set amount of 
 * 		reinforcements into the deployment point object(s)
 */
public class DropshipDeploy : MonoBehaviour
{
		public float maxHeightToRegDrop = 5f; // height to deploy forces
		public Transform[] objectsToSpawn; // the objects that are deployed
		public Transform doorsToHide; // the object that holds the doors which can open/close
		public int hpToAbort = 30; // HP at which it asks for reinforcements
		public float doorRespawnTime; // how long to leave the doors shut
		
		private Destructable hp;
		private Renderer doors;
		private float doorCurrentTime;
		private bool hasOccupants = true;
		private bool doorVisible = true;

		void Start ()
		{
				hp = GetComponent<Destructable> ();
				doors = doorsToHide.GetComponentInChildren<Renderer> ();
		}

		void Update ()
		{
				// check to see if the door needs to be opened
				if (doorCurrentTime > 0) {
						doorCurrentTime -= Time.smoothDeltaTime;
				} else if (!doorVisible) {
						doors.renderer.enabled = true;
						doorVisible = true;
				}

				// check to see if it is appropriate to spawn
				if (transform.position.y < maxHeightToRegDrop) {
						spawn ();
				}
				// Both triggers call spawn each frame, but hasOccupants makes only the first call
				// deploy anything until refill runs.
				if (hp.GetHP () <= hpToAbort) {
						spawn ();
				}
		}

		/*
		 * Creates the soldiers in the ship and then closes the door for a certain amount of time
		 */
		private void spawn ()
		{
				if (hasOccupants) {
						hasOccupants = false;
						// This alert state is read but not used below; every spawned unit is
						// alerted anyway.
						bool isAlert = GameObject.Find ("EnemyCommand").GetComponent<EnemyCommand> ().IsAlerted ();
						foreach (Transform t in objectsToSpawn) {
								Transform tInst = (Transform)Instantiate (t, transform.position, Quaternion.identity);
								tInst.parent = GameObject.Find ("Enemies").transform;
								// Each spawned prefab needs an Alertable component, and there must
								// be objects named "Enemies" and "EnemyCommand" in the scene.
								tInst.GetComponent<Alertable> ().Alert (100000000f);
						}
						doorVisible = false;
						doorCurrentTime = doorRespawnTime;
						doors.renderer.enabled = false;
				}
		}

		/* Tasks:
		 * 		Replenishes all DropShips with soldiers
		 */
		public void refill ()
		{
				hasOccupants = true;
		}
}
