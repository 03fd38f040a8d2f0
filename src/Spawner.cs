using UnityEngine;

public class Spawner : MonoBehaviour {
	
	public float radius;
	public Transform obj;
	//time of the cooldown in seconds
	public float cooldown;
	//time after which the a spawn is initiated
	private float currentCooldown;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spawns once per cooldown, at a random point on a flat circle of the given radius.
		currentCooldown+=Time.smoothDeltaTime;
		if (currentCooldown > cooldown) {
			float ang = Random.Range(0, 2*Mathf.PI);
			Instantiate(obj, transform.position+new Vector3(radius*Mathf.Cos (ang),0,radius*Mathf.Sin (ang)), Quaternion.identity);
			currentCooldown = 0;
		}
	}
}
