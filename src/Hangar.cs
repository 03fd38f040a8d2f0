using UnityEngine;

/*
 * Hangar is the class in the game that spawns drop ships which are used to spawn enemies with a period
 * This class also controls the speeds at which they should pursue their objectives, as well as how they
 * should act upon losing a ship
 * Tasks:
 * 		Allows for setting of max speed that the ships should fly at
 * 		Allows for the limiting of the ships available to be created from a particular base
 * 		Allows for respawning of these ships at a given time
 * 		Allows for the movement of the ships
 */
public class Hangar : MonoBehaviour
{
		public Transform spawnPosition;
		public Transform shipToSpawn;
		public float alertSpeed = 20;
		public int maxCreatedShips = 2;
		public float spawnTime = 60;

		private float currentBuildTime = 0;
		private Transform[] createdShips;

		/*
		 * Tasks: 
		 * 		Sets array of created ships that haven't been shot down
		 */
		void Start ()
		{
				createdShips = new Transform[maxCreatedShips];
		}

		/*
		 * Tasks:
		 * 		Sets the speed of ships so that regardless when they are made, they are up with active enemies
		 * 		Checks to see if it is at the right time to spawn a new ship
		 */
		void Update ()
		{
				currentBuildTime += Time.smoothDeltaTime;

				// A slot whose ship was shot down reads as empty, so the ship is replaced.
				int slot = System.Array.FindIndex (createdShips, ship => !ship);
				// The timer keeps running and resets only after a spawn, so the first ship appears
				// after spawnTime.
				if (slot >= 0 && currentBuildTime > spawnTime) {
						Transform dropShip = (Transform)Instantiate (shipToSpawn, spawnPosition.position, Quaternion.identity);
						createdShips [slot] = dropShip;
						dropShip.GetComponent<SkyPatrol> ().patrolSpeed = alertSpeed;
						currentBuildTime = 0;
				}
		}
}
