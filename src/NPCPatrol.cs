/*
 * Walks a NavMeshAgent around a looping waypoint path, pausing at each point for that point's wait
 * time. Start finds the path object named by prefix plus route number and begins at the waypoint
 * closest to the guard. Patrol has to be called by an owner, as NPCEnemyAI does, because the
 * component has no Update of its own.
 */
using UnityEngine;

public class NPCPatrol : MonoBehaviour {
	
	public string pathNamePrefix = "WaypointPatrolPath";
	public int patrolRoute;
	public float patrolSpeed;
	public float stoppingDistance;
	
	NavMeshAgent agent;
	int currentDestinationIndex;
	Vector3 currentDestination;
	WaypointPath waypointPath;
	float waitingTime;

	public bool ready;
	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent>();
		// With the prefix "WaypointPatrolPath" and patrolRoute 2, this looks up an object named
		// WaypointPatrolPath2.
		waypointPath = GameObject.Find(pathNamePrefix + patrolRoute).GetComponent<WaypointPath>();
		
		currentDestinationIndex = FindClosestIndex(transform.position);
		currentDestination = GetWaypointLocation(currentDestinationIndex);
		
		ready = true;
	}
	
	// Update is called once per frame
	public void Patrol () {
		// The wait timer counts down first, and the agent gets no new destination until it goes
		// negative.
		waitingTime -= Time.smoothDeltaTime;
		if(waitingTime < 0)
		{
			agent.speed = patrolSpeed;
			if(Vector3.Distance(transform.position, currentDestination) < stoppingDistance)
			{
				// The wait comes from the point just reached, and the index wraps after the last
				// point, so index 4 on a five-point path goes to 0.
				waitingTime = GetWaypointWaitTime(currentDestinationIndex);
				currentDestinationIndex = (currentDestinationIndex + 1) % waypointPath.GetLength();
				currentDestination = GetWaypointLocation(currentDestinationIndex);
			}
			else
			{
				agent.SetDestination(currentDestination);
			}
		}
	}
	
	public Vector3 GetWaypointLocation(int waypointIndex)
	{
		return waypointPath.GetPointLocation(waypointIndex);
	}
	
	public float GetWaypointWaitTime(int waypointIndex)
	{
		return waypointPath.GetPointWaitTime(waypointIndex);
	}
	
	public int FindClosestIndex(Vector3 pos)
	{
		return waypointPath.FindClosestIndex(pos);
	}
}
