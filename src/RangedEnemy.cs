using UnityEngine;

public class RangedEnemy : NPCEnemyAttack {
	
	//The speed to run after the player
	public float chaseSpeed = 15.0F;
	
	//The max range of the enemy's bullets
	public float gunRange = 50.0F;
	//Time enemy takes between shots
	public float reloadTime = 1.0F;
	
	public Transform bullet;
	public Transform firePosition;
	
	private NavMeshAgent agent;
	private Transform[] possibleTargets;
	private Transform target;
	private RaycastHit hitInfo;
	private float currentReload;
	private int layerMask;
	private Vector3 firePositionYOffset;
	private PlayerHealth targetHp;
	private bool noTargetsLeft=false;

	// Use this for initialization
	void Start () {
		//the layermask becomes everything except the enemy and enemy bullet layers
		//(effectively making it only look for players)
		layerMask = ~((1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("EnemyBullet")));
		agent = GetComponent<NavMeshAgent>();
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Player"); 
		possibleTargets=new Transform[gos.Length];
		for(int i=0;i<gos.Length;i++) {
			possibleTargets[i]=gos[i].transform;
		}
	}
	
	public override void Attack (Transform target) {
		
		// Reload counts down every Attack call, even with no target, so the first shot can come
		// straight away.
		currentReload -= Time.smoothDeltaTime;

		if (target) {
			transform.forward = Vector3.Normalize(target.position - transform.position);
			// The aim goes one unit above the target's origin.
			Vector3 bulletForward = Vector3.Normalize(target.position+Vector3.up - firePosition.position);
			if (currentReload < 0) {
				// The ray ignores enemies and enemy bullets, so the first hit decides if the line
				// of fire reaches a player.
				if (Physics.Raycast(firePosition.position, bulletForward, out hitInfo, gunRange, layerMask)) {
					if (hitInfo.collider.gameObject.tag == "Player") {
						// With a clear shot the enemy stops moving, and reload restarts only when
						// it actually fires.
						agent.ResetPath();
						currentReload = reloadTime;
						FireBullet(bulletForward);
					} else {
						agent.SetDestination(target.position);
						agent.speed = chaseSpeed;
					}
				} else  if (Vector3.Distance(transform.position,target.position) > gunRange) {
					agent.SetDestination(target.position);
					agent.speed = chaseSpeed;
				}
			}

		}

	}
	
	private void FireBullet(Vector3 bulletForward) {
		Transform newBullet = (Transform)Instantiate(bullet, firePosition.position, Quaternion.identity);
		newBullet.gameObject.layer = LayerMask.NameToLayer("EnemyBullet");
		newBullet.forward = bulletForward;
		// Bullets share the enemy's mask so they pass through other enemies.
		newBullet.GetComponent<BulletMovement>().layerMask = layerMask;
	}

	private void dance() {
		transform.Rotate(0,360*Time.smoothDeltaTime,0);
	}

}
