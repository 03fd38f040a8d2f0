/*
 * Drives a melee attacker through a repeating cycle each time Attack is called: chase the target
 * on the nav mesh, pause to wind up, lunge along its facing on a hand-integrated vertical arc,
 * then wait out a cooldown. The boolean flags form a state machine checked in order, so only the
 * first true phase runs per call. Contact with a player during the lunge applies knockback and
 * damage, and any contact ends the lunge.
 */
using UnityEngine;

public class MeleeEnemy : NPCEnemyAttack {
	
	/// <summary>
	/// Phase flags read by the else-if chain in Attack, where traveling is tested first.
	/// </summary>
	bool preparingLeap;
	float prepareTime;
	bool leaping;
	float leapCurrentTime;
	bool coolingDown;
	float cooldownCurrent;
	
	bool traveling = true;
	public float chaseSpeed = 15;
	public float leapRange = 10;
	public float leapWarmup = 0.5f;
	public int leapDamage = 10;
	public float leapForce = 1;
	public float leapUpForce = 10;
	public float leapTime = 1;

	public float leapImpactForce = 60;

	public float cooldownTime = 1;

	NavMeshAgent agent;
	Transform[] possibleTargets;
	float ySpeed;
	float TERMINAL_Y_SPEED = -20;
	float gravity = -9.81f;

	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent>();
	}
	
	// Update is called once per frame
	override public void Attack (Transform target) {
		if(traveling)
		{
			if(target)
			{
				agent.SetDestination(target.position);
				agent.speed = chaseSpeed;
				// Entering leap range stops path following and turns to face the target; with
				// leapRange 10, a target 9.5 units away starts the windup.
				if(Vector3.Distance(transform.position, target.position) <= leapRange)
				{
					traveling = false;
					agent.ResetPath();
					preparingLeap = true;
					prepareTime = 0;
					transform.LookAt(target.position);
				}
			}
		}
		else if(preparingLeap)
		{
			prepareTime += Time.smoothDeltaTime;
			if(prepareTime > leapWarmup)
			{
				preparingLeap = false;
				leaping = true;
				leapCurrentTime = 0;
				ySpeed = leapUpForce;
			}
		}
		else if(leaping)
		{
			// Gravity accumulates only until ySpeed reaches the -20 floor; starting from
			// leapUpForce 10, ySpeed crosses zero after about 1.02 s.
			if(ySpeed > TERMINAL_Y_SPEED)
			{
				ySpeed += gravity * Time.smoothDeltaTime;
			}
			// Move displaces the agent without a path: forward at leapForce units per second plus
			// the current vertical speed.
			agent.Move((transform.forward * leapForce + new Vector3(0, ySpeed, 0)) * Time.smoothDeltaTime);
			leapCurrentTime += Time.smoothDeltaTime;
			if(leapCurrentTime > leapTime)
			{
				leaping = false;
				coolingDown = true;
				cooldownCurrent = 0;
			}
		}
		else if(coolingDown)
		{
			cooldownCurrent += Time.smoothDeltaTime;
			if(cooldownCurrent > cooldownTime)
			{
				traveling = true;
				coolingDown = false;
			}
		}
	}
	
	public bool IsAttacking()
	{
		return leaping;
	}
	
	void OnTriggerEnter(Collider collision)
	{
		CollisionFunction(collision);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		CollisionFunction(collision.collider);
	}
	
	void CollisionFunction(Collider collision)
	{
		if(IsAttacking() && collision.gameObject.tag == "Player")
		{
			PlayerHealth enemy = collision.gameObject.GetComponent<PlayerHealth>();
			enemy.AddKnockBack(leapImpactForce * transform.forward);
			enemy.ChangeHP(-leapDamage);
		}
		// Runs for any collider, so any contact clears the lunge flag and sets the cooldown flag
		// with its timer at zero.
		leaping = false;
		coolingDown = true;
		cooldownCurrent = 0;
	}
	
}
