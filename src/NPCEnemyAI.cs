/*
 * Decides each frame whether a guard patrols, raises an alarm, attacks or searches. When the
 * attached Alertable is alerted and the shared EnemyCommand is not, the guard runs to its nearest
 * alarm and activates it on arrival. Otherwise it attacks a visible player for an aggro window, or
 * falls back to its stance: DEFENSE re-enables patrol, while SEARCH walks to a point handed out by
 * EnemyCommand and reports it. When not alerted, it only steps the NPCPatrol component, and
 * attacks go to whichever NPCEnemyAttack sits on the same object.
 */
using UnityEngine;

public class NPCEnemyAI : MonoBehaviour {
	
	public enum AiStance {SEARCH, DEFENSE}
	public AiStance currentStance = AiStance.SEARCH;
	
	EnemyCommand enemyCommand;
	public string enemyCommandString = "EnemyCommand";
	
	/// <summary>
	/// Each guard finds the alarms of its own scene when it starts. Alarms created later are never
	/// picked up.
	/// </summary>
	bool alarmsFound = false;
	Alarm[] alarms;
	public float alarmActivateDist = 3;
	public float searchActivateDist = 3;
	
	public float playerSightedAggroTime = 3;
	Transform playerTarget = null;
	float aggroTimeLeft;
	
	/// <summary>
	/// Static, so every guard shares this cooldown: once any guard runs the nearest-alarm search,
	/// the others wait enemyCommand.alarmGetCooldown seconds before running it.
	/// </summary>
	static float lastGetAlarmTime = 0;
	bool gettingAlarm = false;
	Alarm alarmTarget = null;
	Transform searchPoint;
	int searchPointIndex;

	public float runSpeed = 3.2f;

	public string alarmTag = "Alarm";
	
	//Components
	NavMeshAgent agent;
	Alertable alert;
	NPCPatrol patrol;
	NPCVision vision;
	NPCEnemyAttack attackAI;

	// Use this for initialization
	void Start () {
		if(!alarmsFound)
		{
			alarmsFound = true;
			GameObject[] alarmGameObjects = GameObject.FindGameObjectsWithTag(alarmTag);
			alarms = new Alarm[alarmGameObjects.Length];
			for(int i = 0; i < alarmGameObjects.Length; i++)
			{
				alarms[i] = alarmGameObjects[i].GetComponent<Alarm>();
			}
		}
		
		agent = GetComponent<NavMeshAgent>();
		alert = GetComponent<Alertable>();
		patrol = GetComponent<NPCPatrol>();
		vision = GetComponent<NPCVision>();
		attackAI = GetComponent<NPCEnemyAttack>();
		
		// Looked up by object name, so the EnemyCommand object must exist when Start runs.
		enemyCommand = GameObject.Find(enemyCommandString).GetComponent<EnemyCommand>();
	}
	
	// Update is called once per frame
	void Update () {
		if(alert.alerted)
		{
			agent.speed = runSpeed;
			// gettingAlarm keeps an alarm run going regardless of the cooldown; a new run starts
			// only after the shared cooldown has passed.
			if(!enemyCommand.IsAlerted() && 
			   (gettingAlarm || Time.time - lastGetAlarmTime > enemyCommand.alarmGetCooldown))
			{
				if(gettingAlarm)
				{
					agent.SetDestination(alarmTarget.transform.position);
					if(Vector3.Distance(this.transform.position, alarmTarget.transform.position) < alarmActivateDist)
					{
						alarmTarget.Activate();
					}
				}
				else if(Time.time - lastGetAlarmTime > enemyCommand.alarmGetCooldown)
				{
					lastGetAlarmTime = Time.time;
					// Picks the alarm nearest in straight-line distance, not path distance; with
					// no alarms, alarmTarget stays as before (null at first) and gettingAlarm is
					// unchanged.
					float minDist = float.MaxValue;
					foreach(Alarm alarm in alarms)
					{
						float dist = Vector3.Distance(alarm.transform.position, this.transform.position);
						if(dist < minDist)
						{
							minDist = dist;
							alarmTarget = alarm;
						}
					}
					if(alarmTarget)
					{
						gettingAlarm = true;
					}
				}
			}
			else
			{
				// Once a player is sighted, the guard keeps attacking it until
				// playerSightedAggroTime seconds of attack frames are used up, even without line
				// of sight, and only then checks vision again.
				if(playerTarget && aggroTimeLeft > 0)
				{
					if(playerTarget.GetComponent<PlayerHealth>().IsAlive())
					{
						attackAI.Attack(playerTarget);
						aggroTimeLeft -= Time.smoothDeltaTime;
					}
					else
					{
						playerTarget = null;
						// A downed target is dropped; if no living player is in line of sight,
						// ignoring the cone, the guard stands down.
						if((playerTarget = vision.GetVisiblePlayer(true, false)) == null)
						{
							alert.alerted = false;
						}
					}
				}
				else if((playerTarget = vision.GetVisiblePlayer(true, false)) != null)
				{
					aggroTimeLeft = playerSightedAggroTime;
					attackAI.Attack(playerTarget);
				}
				else
				{
					switch(currentStance)
					{
					case AiStance.DEFENSE:
						GetComponent<NPCPatrol>().enabled = true;
						break;
					case AiStance.SEARCH:
						if(searchPoint)
						{
							agent.SetDestination(searchPoint.position);
							if(Vector3.Distance(transform.position, searchPoint.position) < searchActivateDist)
							{
								enemyCommand.NotifySearched(searchPointIndex);
								// Reaching the assigned search point reports it searched, lets it go
								// and returns the guard to patrol.
								searchPoint = null;
								alert.alerted = false;
								patrol.enabled = true;
							}
						}
						else
						{
							// The index and the point come from EnemyCommand as a pair; the index
							// is what NotifySearched reports back.
							searchPointIndex = enemyCommand.RequestSearchPoint();
							searchPoint = enemyCommand.GetSearchPoint(searchPointIndex);
						}
						break;
					}
				}
			}
		}
		else if(patrol.enabled)
		{
			patrol.Patrol();
		}
	}
}
