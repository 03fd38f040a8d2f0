using UnityEngine;

/*
 * Alertable gathers the alert strength that sights, noises and damage give an object
 * Tasks:
 * 		Adds up the alert strength it is given; a negative strength (a far noise) lowers it
 * 		Lets the level ebb away over time, so a faint or far noise alone does not alert
 * 		Marks the object alerted once the level reaches the threshold
 * 		Starts calm again once alerted is cleared
 */
public class Alertable : MonoBehaviour
{
		public float alertThreshold = 100f; // the level at which the object becomes alerted
		public float calmRate = 50f; // how much of the level ebbs away each second
		public bool alerted;

		private float alertLevel;

		// Tasks: Lets the gathered level ebb away
		void Update ()
		{
				alertLevel = Mathf.Max (0, alertLevel - calmRate * Time.smoothDeltaTime);
		}

		/*
		 * Tasks:
		 * 		Adds the strength to the level, never below zero
		 * 		Alerts the object when the level reaches the threshold, and empties the level so that
		 * 		clearing alerted starts it calm
		 */
		public void Alert (float strength)
		{
				if (alerted) {
						return;
				}
				alertLevel = Mathf.Max (0, alertLevel + strength);
				if (alertLevel >= alertThreshold) {
						alerted = true;
						alertLevel = 0;
				}
		}
}
