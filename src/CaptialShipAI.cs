using UnityEngine;

/*
 * The capital ship, the cruiser, holds the hangars that launch the dropships
 * Tasks:
 * 		Launches its dropships once the Enemy Command alerts it, by turning on the Hangar
 * 		components it holds, which stay off until then
 */
public class CaptialShipAI : MonoBehaviour
{
		public void Alert ()
		{
				foreach (Hangar hangar in GetComponentsInChildren<Hangar> ()) {
						hangar.enabled = true;
				}
		}
}
