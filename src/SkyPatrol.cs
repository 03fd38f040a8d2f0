using UnityEngine;

//Similar to the other patrolling
public class SkyPatrol : MonoBehaviour {



	//The speed to patrol
	public float patrolSpeed;
	//The speed of the turning
	public float rotationSpeed;
	//The distance from an enemy to stop walking
	public float stoppingDistance;
	//the number of the patrolPath used
	public int patrolRoute;
	//the name pattern of the path (to translate between levels)
	public string pathNamePrefix = "WaypointPatrolPath";
	
	private Rigidbody controller;
	
	private int currentDestinationIndex;
	private Vector3 currentDestination;
	
	private WaypointPath waypointPath;
	
	private float waitingTime=0;

	private DropshipDeploy dropship;

	// Use this for initialization
	void Start () {
		controller = rigidbody;
		// The path object must be named prefix plus route number, e.g. WaypointPatrolPath2.
		waypointPath = GameObject.Find(pathNamePrefix+patrolRoute).GetComponent<WaypointPath>();
		// Patrol starts from the nearest waypoint rather than the first.
		currentDestinationIndex = FindClosestIndex(transform.position);
		currentDestination = GetWaypointLocation(currentDestinationIndex);
		dropship = GetComponent<DropshipDeploy>();
	}
	
	// Update is called once per frame
	void Update () {
		
		waitingTime-=Time.smoothDeltaTime;
		// While waiting at a waypoint the ship neither turns nor moves.
		if (waitingTime < 0) {
			if (Vector3.Distance(transform.position, currentDestination) < stoppingDistance) {
				waitingTime = GetWaypointWaitTime(currentDestinationIndex);
				// Dock waypoints refill a dropship each time they are reached.
				if (dropship && GetWaypoint(currentDestinationIndex).dockPoint ) {
					dropship.refill();
				}
				// The index wraps, so the route loops back to the first waypoint.
				currentDestinationIndex=(currentDestinationIndex+1)%waypointPath.GetLength();
				currentDestination=GetWaypointLocation(currentDestinationIndex);
			}
			
			Vector3 direction = new Vector3(currentDestination.x - transform.position.x,0,currentDestination.z - transform.position.z);
			float magt = direction.magnitude;

			// Within one unit horizontally, turning would jitter, so only vertical motion is used.
			const float NO_ROT_DIST = 1.0f;
			if (magt > NO_ROT_DIST) {
				transform.forward = Vector3.Slerp(transform.forward, direction/magt, Time.smoothDeltaTime*rotationSpeed);
				Vector3 posDirection = Vector3.Normalize(new Vector3(currentDestination.x - transform.position.x,currentDestination.y - transform.position.y,currentDestination.z - transform.position.z));
			
				// Travel follows the facing, not the straight line, so the ship arcs toward the
				// waypoint while climbing or dropping.
				controller.MovePosition(controller.position +  Vector3.Normalize(new Vector3(transform.forward.x, posDirection.y, transform.forward.z)) * patrolSpeed * Time.smoothDeltaTime);
			
			} else {
				//close enough horizontally, so only move straight up or down
				if (magt > 0) transform.forward = Vector3.Slerp(transform.forward, direction/magt, Time.smoothDeltaTime*rotationSpeed);
				// Until it is within stoppingDistance it keeps going up or down at full patrol
				// speed.
				Vector3 verticalDirection = currentDestination.y - transform.position.y > 0 ? Vector3.up : Vector3.down;
				controller.MovePosition(controller.position + verticalDirection * patrolSpeed * Time.smoothDeltaTime);
			}
		}
	}
	
	//Returns the Vector3 position of the waypoint indicated
	public Vector3 GetWaypointLocation(int waypointIndex) {
		return waypointPath.GetPointLocation(waypointIndex);
	}
	
	//Returns the wait time of the waypoint indicated
	public float GetWaypointWaitTime(int waypointIndex) {
		return waypointPath.GetPointWaitTime (waypointIndex);
	}
	
	public Waypoint GetWaypoint(int waypointIndex) {
		return waypointPath.GetWaypoint(waypointIndex);
	}
	
	//finds the closest index
	public int FindClosestIndex(Vector3 pos) {
		
		return waypointPath.FindClosestIndex( pos );
	}
	
	
}
