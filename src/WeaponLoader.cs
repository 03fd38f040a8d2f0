using UnityEngine;

//Loads the weapons meany weapons the puppeted character has
//Can transfer between the bones
//Not enough payoff to be a singleton
public class WeaponLoader : MonoBehaviour {
	//the transform of the hold bone
	private Transform holdBone;
	//The offset for a ranged weapon
	public Vector3 rangedOffset;
	//The offset for a non-ranged weapon
	public Vector3 offset;
	//the string holding the name of the hold bone
	public string holdBoneString = "metarig/hips/spine/chest/shoulder_L/upper_arm_L/forearm_L/hand_L";
	//the string holding the name of the temp bone
	public string meleeTempString = "metarig/hips/spine/chest/shoulder_R/upper_arm_R/forearm_R/hand_R";
	//the weapon prefabs to be spawned (modular)
	public PlayerWeapon[] weaponPrefabs;
	//the ojects in the inventory
	private PlayerWeapon[] weaponObjects;
	
	// Use this for initialization
	void Awake () {
		//assign the hold bone top the bone with the hold bone name
		holdBone = transform.parent.GetComponent<PlayerId>().playerObject.transform.Find(holdBoneString);
		//initialize the arrays
		weaponObjects = new PlayerWeapon[weaponPrefabs.Length];
		//get all the weapon objects
		for (int i=0; i<weaponPrefabs.Length; i++) {
			//set the prefabs vector to the positions and quaternion of the current objects
			weaponObjects[i] = (PlayerWeapon)Instantiate(weaponPrefabs[i], transform.localPosition, transform.localRotation);
			//acertain if its a ranged weapon or not
			if (weaponObjects[i].IsRanged()) {
				//set holdbone to new bone
				weaponObjects[i].GetComponent<SnapTo>().newParent = holdBone;
			} else {
				//set the assigned bone to the new one
				weaponObjects[i].GetComponent<SnapTo>().newParent = transform.parent.GetComponent<PlayerId>().playerObject.transform.Find(meleeTempString);
			}
			//snap the weapon to the bone
			weaponObjects[i].GetComponent<SnapTo>().Snap();

			//add the offset resepctively to the transform.position of the weapon
			RangedWeapon ranged = weaponObjects[i].GetComponent<RangedWeapon>();
			if (ranged) {
				ranged.setPlayerObject(transform.parent);
				// Offsets are added in world space after snapping, not along the bone.
				weaponObjects[i].transform.position+=rangedOffset;
			} else {
				weaponObjects[i].transform.position+=offset;
			}
		}
		
	}
	//get the object
	public PlayerWeapon[] getWeaponObjects() {
		return weaponObjects;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
