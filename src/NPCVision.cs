/*
 * Checks line of sight from a guard to every object tagged Player, collected once on first use.
 * Update alerts the linked Alertable each frame a player is inside the cone and is the first thing
 * the ray hits, with strength falling linearly with distance. GetVisiblePlayer answers the same
 * question on demand and can ignore the cone and skip downed players.
 */
using UnityEngine;

public class NPCVision : MonoBehaviour {
	
	public float visionDistance = 164;
	public float visionRadiusInDegrees = 45;
	float visionRadiusForDotProduct;
	
	
	Transform[] possibleTargets;
	
	static float Y_OFFSET = 1;
	
	public float visionAlertStrength = 1000;
	
	
	RaycastHit hitInfo;
	
	public Alertable objToAlert;

	// Use this for initialization
	void Start () {
		// The cone test compares a dot product with the cosine of the half-angle; 45 degrees gives
		// about 0.707.
		visionRadiusForDotProduct = Mathf.Cos((Mathf.Deg2Rad*visionRadiusInDegrees));
	}
	
	// Update is called once per frame
	void Update () {
		if(possibleTargets == null)
		{
			GameObject[] targets = GameObject.FindGameObjectsWithTag("Player");
			possibleTargets = new Transform[targets.Length];
			for(int i = 0; i < targets.Length; i++)
			{
				possibleTargets[i] = targets[i].transform;
			}
		}
		foreach(Transform target in possibleTargets)
		{
			Vector3 enemyDir = Vector3.Normalize(target.position - transform.position);
			// The ray starts one unit above the pivot, and the first hit must be tagged Player, so
			// anything nearer blocks sight.
			if(Vector3.Dot(enemyDir, transform.forward) >= visionRadiusForDotProduct &&
			   Physics.Raycast(transform.position + Vector3.up * Y_OFFSET, 
			                               enemyDir, out hitInfo, visionDistance) &&
			   hitInfo.collider.gameObject.tag.Equals("Player"))
			{
				// Strength runs from full at zero distance down to nothing at visionDistance; with
				// 1000 and 164, a hit at 82 units gives 500.
				objToAlert.Alert(visionAlertStrength * (visionDistance - hitInfo.distance) / visionDistance);
			}
		}
	}
	
	public Transform GetVisiblePlayer(bool noVisionCone, bool getIncap)
	{
		if(possibleTargets == null)
		{
			GameObject[] targets = GameObject.FindGameObjectsWithTag("Player");
			possibleTargets = new Transform[targets.Length];
			for(int i = 0; i < targets.Length; i++)
			{
				possibleTargets[i] = targets[i].transform;
			}
		}
		foreach(Transform target in possibleTargets)
		{
			// Downed players are skipped unless getIncap is set, and the first qualifying player
			// in tag-search order is returned.
			if(!getIncap && !target.GetComponent<PlayerHealth>().IsAlive())
			{
				continue;
			}
			Vector3 enemyDir = Vector3.Normalize(target.position - transform.position);
			if(noVisionCone ||
			   Vector3.Dot(enemyDir, transform.forward) >= visionRadiusForDotProduct)
			{
				if(Physics.Raycast(transform.position + Vector3.up * Y_OFFSET, 
				                   enemyDir, out hitInfo, visionDistance) &&
				   hitInfo.collider.gameObject.tag.Equals("Player"))
				{
					return target;
				}
			}
		}
		return null;
	}
}
