using UnityEngine;

public class Waypoint : MonoBehaviour
{
		//the length of the wait when you hit the waypoint
		public float waitTime;
		//sets if it is a dock point
		public bool dockPoint;
}
