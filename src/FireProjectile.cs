using UnityEngine;

/*
 * FireProjectilie is the class that switches upon key input the weapon that the player should hold at in his/her left hand
 * Tasks: 
 * 		Allows for the consistent check of weapons being swithced at determined rate
 * 		Allows for the determination of which mouse button was pressed so that an action of check for fire for a certain weapon
 * 		Keeps track of how the weapons should rotate towards the target.
 */
public class FireProjectile : MonoBehaviour
{

		public int selectedWeapon = 0;
		public float activeSwitchTime = 0.5f;
		public float newSwitchTime = 0.15f;

		private PlayerWeapon[] weapon;
		private float activeSwitchTimeCurrent = 0f;
		private float newSwitchTimeCurrent = 0f;
		private PlayerAim aim;

		// starts by getting all weapons attached to the player
		public void Start ()
		{
				// Needs a WeaponLoader in a child object and at least one weapon; selectedWeapon
				// must be a valid index.
				aim = GetComponent<PlayerAim> ();
				weapon = GetComponentInChildren<WeaponLoader> ().getWeaponObjects ();
				weapon [selectedWeapon].show ();
		}

		// Checks to see the time since the last action
		public void Update ()
		{
				newSwitchTimeCurrent += Time.smoothDeltaTime;
				activeSwitchTimeCurrent += Time.smoothDeltaTime;
		}

		/* Tasks:
		 * 		Upon request, switches the weapon if it has been the correct amount of time
		 */
		public void SwitchWeapon ()
		{
				if (newSwitchTimeCurrent >= newSwitchTime) {
						weapon [selectedWeapon].hide ();
						// Cycles through the weapons in order and wraps from the last back to the
						// first.
						selectedWeapon = (selectedWeapon + 1) % weapon.Length;
						weapon [selectedWeapon].show ();

						newSwitchTimeCurrent = 0;
						// Switching also resets the fire delay, so a newly chosen weapon cannot
						// fire for activeSwitchTime.
						activeSwitchTimeCurrent = 0f;
				}
		}

		/* Tasks:
		 * 		Upon request, Fires the weapon if it can fire, has waited the correct amount of time,
		 * 		and rotates it towards the target
		 */
		public void fireProjectile ()
		{
				// After each switch the weapon waits activeSwitchTime, 0.5 s by default, before it
				// can fire.
				if (activeSwitchTimeCurrent >= activeSwitchTime && weapon [selectedWeapon].CanFire ()) {
						Quaternion rotation = getRotationToTarget ();
						weapon [selectedWeapon].Fire (rotation);

						if (!weapon [selectedWeapon].IsRanged ()) {
								GetComponent<PlayerAnimation> ().setAttackAnimation ();
						}
				}
		}

		/* Tasks:
		 * 		Determines where the target is and returns it
		 */
		public Vector3 getTarget ()
		{
				return aim.GetTargetPoint ();
		}

		/*
		 * Tasks:
		 * 		Gets the amount to rotate the weapon towards the target
		 */
		public Quaternion getRotationToTarget ()
		{
				if (!weapon [selectedWeapon].IsRanged ()) {
						// Melee weapons get no aim rotation.
						return Quaternion.identity;
				}
				// A target closer than minAimDistance is ignored and the shot goes straight ahead,
				// which avoids steep angles close to the fire point.
				if (aim.HasTarget () && aim.GetDistance () > aim.minAimDistance) {
						return Quaternion.LookRotation (aim.GetTargetPoint () - weapon [selectedWeapon].GetComponent<RangedWeapon> ().GetFirePosition ());
				} else {
						return Quaternion.LookRotation (aim.GetForward ());
				}
		}
}
