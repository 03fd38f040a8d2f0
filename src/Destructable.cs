using UnityEngine;

/*
 * Destructable is a class used by all objects that are hidden behind one tag
 * Tasks:
 * 		Allows the item to be destroyed upon health point reduction
 * 		Allows the destructable to take and give damage
 * 		Sets in the world the new object that is instantiated upon destruction 
 * 		(only classes where the destruction is not instant)
 */
public class Destructable : MonoBehaviour
{
	public float maxHP = 20f; // maximum health points of the object
	public Transform destroyedObject; // what the destroyed object should be
	public bool bigExplosion; // if the explosion grows or is instant

	private bool destroyed = false;
	private float currentHP;
	private Alertable alert;

	// Sets the HP of the object and gets any components referencing its behaviors
	void Start ()
	{
		currentHP = maxHP;
		alert = GetComponent<Alertable> ();
	}

	/*
	 * Tasks:
	 * 		Changes the HP of the game object
	 * 		Destroys the game object if its HP is less than 0
	 * 		Alerts the game object if it should be alertable
	 * 		Instantiates the destructed object and gives it velocity if it's alive
	 * This function returns the object that is passed to it in the event of an explosion
	 */
	public Transform ChangeHP (float deltaHealth)
	{
		// A positive delta heals, and nothing caps the result at maxHP.
		currentHP += deltaHealth;
		// Destruction needs HP strictly below zero and runs only once, even when damage keeps
		// coming in the same frame.
		if (currentHP < 0 && !destroyed) {
			destroyed = true;
			if(!bigExplosion) {
				// With bigExplosion off the collider is turned off at once, so rays and overlaps
				// stop hitting it before Destroy takes effect.
				collider.enabled = false;
			}
			if (destroyedObject) {
				Transform objInst =	(Transform)Instantiate(destroyedObject, transform.position, transform.rotation);
				if (rigidbody && objInst.rigidbody) {
					// The wreck takes over the object's velocity, so it keeps moving the same way.
					objInst.rigidbody.velocity = rigidbody.velocity;
				}
				Destroy(gameObject);
				return objInst;
			}
			Destroy(gameObject);
			// Returns null when no wreck is set, so callers then fall back to the hit's own
			// rigidbody.
			return null;
		} 
		// Only damage raises an alert; healing does not.
		if (deltaHealth<0 && alert ) {
			alert.Alert(9000f);
		}

		return transform;
	}

	public float GetHP() {
		return currentHP;
	}
}
