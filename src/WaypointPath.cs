using UnityEngine;

//A path of waypoints, ordered by their names
public class WaypointPath : MonoBehaviour {

	private Waypoint[] path;
	// Use this for initialization
	void Awake () {
		path = GetComponentsInChildren<Waypoint>();
		// The order comes from name strings, so "Point10" sorts before "Point2" unless names are
		// zero-padded.
		System.Array.Sort(path, ComparePoints);
	}

	//returns the location of the waypoint
	public Vector3 GetPointLocation(int index) {
		return path[index].transform.position;
	}

	public float GetPointWaitTime(int index) {
		return path[index].waitTime;
	}

	public Waypoint GetWaypoint(int index) {
		return path[index];
	}
	//the total number of waypoints
	public int GetLength() {
		return path.Length;
	}

	//the closest index function in order to find closest waypoints
	public int FindClosestIndex(Vector3 pos) {
		float minDist = float.MaxValue;
		float currentDist;
		int minIndex=0;
		// Ties keep the earlier index; an empty path returns 0.
		for (int i=0; i<path.Length;i++) {
			currentDist = Vector3.Distance (path [i].transform.position, pos);
			if (currentDist < minDist) {
				minDist = currentDist;
				minIndex=i;
			}
		}
		return minIndex;
	}

	//compare the waypoints
	private int ComparePoints(Waypoint a, Waypoint b)
	{
		return a.name.CompareTo(b.name);
	}
	
}
