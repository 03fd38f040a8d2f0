using UnityEngine;

/*
 * An Alarm is a point, tagged "Alarm", that an alerted guard runs to
 * Tasks:
 * 		Raises the whole group through the Enemy Command once a guard reaches it
 */
public class Alarm : MonoBehaviour
{
		public string enemyCommandString = "EnemyCommand";

		// Tasks: Alerts every enemy and the cruiser through the object named "EnemyCommand"
		public void Activate ()
		{
				GameObject.Find (enemyCommandString).GetComponent<EnemyCommand> ().Alert ();
		}
}
