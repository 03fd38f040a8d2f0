using UnityEngine;

/*
 * ContinuousFire is a class intended only to be instanced by the Weapons attached to the Player.
 * It determines how long the attack should last, it's collision between any object, that it's speed,
 * and how much damage it does per second with the exception of the layer is that the Bullet will only damage
 * the Player.
 */
public class ContinuousFire : MonoBehaviour {
	public float life = 2.0f; // life of the bullet in seconds

	public bool instant = true; // does the bullet move at a preset speed or instantly happen
	public float instantDist = 1000.0f; // the length of the bullet
	public float speed = 20.0f; // the speed of the bullet

	public float bulletImpactForce = 200f; // the effect that it has on rigidbodies it contacts
	public int bulletDamagePerSecond = 50; // the amount of damage per second that the bullet deals
	public string layerName = "Default"; // the layer that the bullet should collide with
	public bool explosive = false; // is it an explosive projectile
	public Transform explosionObject; // the transform of the object that is instantiated if there is an explosion
	public bool reflective = false; // is it reflective?
	public int reflectionsLeft = 0; // the number of bounces are left
	public LineRenderer graphic; // the graphic that should render out the length of the bullet
	private RaycastHit hitInfo; // stores all of the hit data from a raycast
	private Vector3 endPosition; // local variable so that I can store the endpositiion of the ray
	private ContinuousFire reflect; // if it is reflective, a bullet object is created

	/*
	 * Tasks:
	 * 		Tracks where the endposition currently is
	 * 		Initializes a reflective bullet if said bullet exists
	 */
	void Start () {
		endPosition = transform.position;

		if (reflective && reflectionsLeft >0) {
			// The copy is made of this whole object, so it holds the same settings; each copy has
			// one reflection fewer and makes its own copy in Start, which ends the chain when the
			// count reaches zero.
			Transform reflectB = (Transform)Instantiate(transform, Vector3.zero, Quaternion.identity);
			reflect = reflectB.GetComponent<ContinuousFire>();
			reflect.reflectionsLeft = reflectionsLeft - 1;
			reflect.life = life;
			reflect.disableLaser();
			// The copy stays inactive until Collide places it at a hit point, so its Update and
			// its own ray cast do not run before then.
			reflect.gameObject.SetActive(false);
		}
	}

	/*
	 * Tasks:
	 * 		performs a linecast and if it hits something, renders an end point at that location, and calls the collide function
	 */
	void Update () {
		// Damage in Collide is scaled by this same smoothed delta, so a beam that stays on a
		// target deals about bulletDamagePerSecond each second.
		float delta = Time.smoothDeltaTime;
		life -= delta;

		// check to see if the object should die
		if (life <= 0.0f) {
			destroyLaser();
			Destroy(gameObject);
			return;
		}

		// For a moving shot the ray reaches one unit past the current end point, so the front is
		// tested a little ahead of where it is drawn.
		float distRay = instant? instantDist:(Vector3.Magnitude(endPosition - transform.position) + 1.0f);
		// On a miss an instant line runs instantDist from the start, and a moving shot goes on by speed.
		float distTravel = instant? instantDist: speed * Time.smoothDeltaTime;

		if (Physics.Raycast(transform.position, transform.forward, out hitInfo, distRay)) {
			endPosition = hitInfo.point;
			Collide(hitInfo);
		} else {
			endPosition = (instant? transform.position:endPosition) + transform.forward * distTravel;

			// On a miss the reflected beam is hidden and reset, so it does not keep drawing from
			// an old bounce point.
			if (reflect) {
				reflect.gameObject.SetActive(false);
				reflect.endPosition = reflect.transform.position;
				reflect.disableLaser();
			}
		}

		graphic.SetPosition(0, transform.position);
		graphic.SetPosition(1, endPosition);
	}

	/*
	 * Collide handles how a collision works upon hitting an object
	 * Tasks:
	 * 		Checks to see whether the object it hit was destructable
	 * 		Determines which object was affected by the damage
	 * 		Applies bullet force to a rigid body if the object has one
	 * 		If the object doesn't apply the force to the parent's rigid body
	 * 		Creates and instantiates an explosion if the bullet shouls explode
	 * 		Reflects the bullet off surface
	 */
	private void Collide(RaycastHit hit) {
		Transform destructed = null;
		Rigidbody body = null;
		Vector3 hitPoint = hit.point;

		Destructable result = hit.collider.gameObject.GetComponent<Destructable>();

		if (result) {
			destructed = result.ChangeHP (-bulletDamagePerSecond * Time.smoothDeltaTime);
		}
		// Force goes to the object ChangeHP returns, which is the spawned wreck when the hit
		// destroyed the target.
		if (destructed) {
			body = destructed.rigidbody;
		}
		else if (hit.rigidbody) {
			body = hit.rigidbody;
		}

		if (body && !body.isKinematic) {
			// The force also scales with this shot's own rigidbody mass, so the prefab needs a
			// Rigidbody component.
			body.AddForceAtPosition (transform.forward * bulletImpactForce * rigidbody.mass, hitPoint);
		}
		else if (destructed) {
			Rigidbody[] bodies = destructed.GetComponentsInChildren<Rigidbody>();
			foreach (Rigidbody b in bodies) {
				b.AddForceAtPosition (transform.forward * bulletImpactForce * rigidbody.mass, hitPoint);
			}
		}

		if (explosive) {
			Instantiate (explosionObject, hitPoint, Quaternion.identity);
		}

		if (reflective && reflectionsLeft > 0 && reflect) {
			// Mirror reflection, d - 2(d·n)n; for example, a forward of (1,-1,0) hitting a floor
			// with normal (0,1,0) leaves as (1,1,0).
			Vector3 dir = transform.forward - 2 * Vector3.Dot(transform.forward, hit.normal) * hit.normal;
			reflect.transform.forward = dir;
			reflect.transform.position = hit.point;
			reflect.enableLaser();
			reflect.gameObject.SetActive(true);
		}
	}

	/*
	 * Tasks:
	 * 		Enables the laser graphic from rendering
	 */
	public void enableLaser() {
		graphic.enabled = true;
	}

	/*
	 * Tasks:
	 * 		Disables the laser graphic from rendering
	 */
	public void disableLaser() {
		graphic.enabled = false;
		// Hiding passes down the whole chain, so no reflected segment stays visible.
		if (reflect) {
			reflect.disableLaser();
		}
	}

	/*
	 * Tasks:
	 * 		Destroys the normal and all of it's reflected bullets
	 */
	public void destroyLaser() {
		// The chain is destroyed from the far end backward so that no reflected copy is left
		// behind.
		if (reflect) {
			reflect.destroyLaser();
		}
		Destroy (gameObject);
	}
}
