using UnityEngine;

/* The Enemy Command class alerts enemies to the location of the player, controls the patrol speed of said enemies,
 * and assigns search points within the environment.  Its main purpose is to determine how the enemies should act.
 * Tasks:
 * 		Control the known position in the game world of the players, which verify helps in search point and chase point control
 * 		Change the searched values of points so that they cannot be searched and everyone knows when they are searched
 * 		Allow units to request various search points; however, when units are enroute to search points players are presumed to have been moved by
 * 		Allow for knowledge of whether the group is alerted to the player presence or not
 * 		Control the patrol speeds of various enemies so that they are all on the same alert settings
 * 		Arousal function that causes all aroused and unaroused units to migrate to the player
 */
public class EnemyCommand : MonoBehaviour
{
		public string enemiesString = "Enemies";
		public string searchPointsString = "Search Locations";
		public int maxSearchPartySize = 3;
		public bool alerted;
		public float alarmGetCooldown = 10f;

		public Vector3[] lastKnownPos;

		private NPCEnemyAI[] enemyArray;
		private Transform[] searchPoints;
		private bool[] pointSearched;
		private int[] currentSearchSize;

		/*
		 * Tasks:
		 * 		Get the arrays where "enemies" are named this
		 * 		Get the arrays where "searchPoints" are named this
		 * 		Initialize the bool array where points are bool searched
		 * 		Initialize the tracker that tells how many units are actively searching each of them
		 */
		void Start ()
		{
				enemyArray = GameObject.Find (enemiesString).GetComponentsInChildren<NPCEnemyAI> ();
				// GetComponentsInChildren includes the parent's own Transform at index 0, so the
				// search points start at index 1.
				searchPoints = GameObject.Find (searchPointsString).GetComponentsInChildren<Transform> ();
				pointSearched = new bool[searchPoints.Length];
				currentSearchSize = new int[searchPoints.Length];
		}

		void Update ()
		{
		}

		/*
		 * Tasks:
		 * 		Updates the last known position of a target
		 */
		public void UpdateKnownPosition (int playerId, Vector3 lastPos)
		{
				// Indexes lastKnownPos by playerId as given, so the array must be sized in the
				// Inspector to hold every id passed in.
				lastKnownPos [playerId] = lastPos;
		}

		/*
		 * Tasks:
		 * 		Notifies the command system that a particular search point was searched
		 */
		public void NotifySearched (int ptIndex)
		{
				pointSearched [ptIndex] = true;
				// A searched point also has its party count cleared; it is not handed out again.
				currentSearchSize [ptIndex] = 0;
		}

		/* Tasks: 
		 * 		Iterates through the search array and finds the closest searchable point to the requestor
		 * 		Returns the index of the closest search point
		 * 		Notifies the command module that the requestor is on its way to a particular search point
		 */
		public int RequestSearchPoint ()
		{
				// If every point is full or searched, index 1 is still returned and its count keeps
				// rising past maxSearchPartySize.
				int bestIndex = 1;
				float bestDist = Mathf.Infinity;
				for (int i = 1; i < searchPoints.Length; i++) {
						if (!pointSearched [i] && currentSearchSize [i] < maxSearchPartySize) {
								// Distance is measured from the command object, not from the unit
								// asking, so every requester gets the same nearest point.
								float dist = Vector3.Distance (searchPoints [i].position, this.transform.position);
								if (dist < bestDist) {
										bestDist = dist;
										bestIndex = i;
								}
						}
				}
				// The count goes up here and drops back to zero only in NotifySearched.
				currentSearchSize [bestIndex]++;
				return bestIndex;
		}

		/*
		 * Tasks:
		 * 		Sends the search's transform at the index location back to the caller
		 */

		public Transform GetSearchPoint (int index)
		{
				return searchPoints [index];
		}

		/*
		 * Tasks:
		 * 		Notifies all of the alertable items that the enemies should be alert, especially the capital cruiser
		 */
		public void Alert ()
		{
				alerted = true;
				Alertable[] alarmList = GameObject.Find ("Enemies").GetComponentsInChildren<Alertable> ();
				foreach (Alertable a in alarmList) {
						a.Alert (10000);
				}

				// Needs an object named "Cruiser" holding a CaptialShipAI component.
				GameObject.Find ("Cruiser").GetComponent<CaptialShipAI> ().Alert ();
		}

		/* Tasks:
		 * 		Returns if the Enemy Command group is alert or not
		 */
		public bool IsAlerted ()
		{
				return alerted;
		}
}
