using UnityEngine;

public class RangedWeapon : PlayerWeapon {
	//Stores whether on the ground and what type of firePoint it is
	public FirePositionType sourceType = FirePositionType.Point;

	//The firePoint
	public Transform firePosition;
	
	//The ammo used
	public AmmoType ammoUsed;
	//The amount of ammo each shot takes
	public int ammoCost = 1;
	public int magicCost;
	//The amount of ammo each clip holds
	public int clipSize = 10;
	
	//The time between two shots
	public float fireDelay = .3f;
	//The time it takes to reload the gun
	public float reloadTime = 2.0F;
	
	//How "loud" this gun is when it fires
	public float shotNoiseRadius = 30;
	/// <summary>
	/// Alert strength at the shot's origin; it falls linearly to zero at shotNoiseRadius.
	/// </summary>
	private float soundAlertPower = 150;

	//The distance of the fire point above the user for FirePositionType.Above
	public float aboveDistance = 50;
	//The X and Z range for a FirePositionType.Sky and the height
	public float SkyRange = 50;
	public float SkyHeight = 50;

	//The number of shots fired with a single shoot() click
	public int numberOfShots = 1;
	//The spread of the shots when multiple shots are fired in a click
	public float coneSpreadX;
	public float coneSpreadY;
	//The time between each shot of a click
	public float bulletDelay;


	//The object that is spawned when this gun is fired. It's usually a bullet
	public Transform bulletObject;
	//whether the bullets shot will readjust their route during flight
	public bool readjustShots;

	//The minimum number of bullets a clip must hold (because you have to have
	//at least one shot)
	private const int MIN_CLIP = 1;
	
	private Quaternion currentFireAngle;
	private Vector3 firePoint;
	
	private int clipCurrent;

	private int bulletsToFire;
	
	//The current time since your last shot and since you have reloaded
	private float fireTimeCurrent;
	private bool reloading;
	private float reloadTimeCurrent;
	private float bulletTimeCurrent;

	private Transform lastReadjustShot;

	private FireProjectile fireProjectile;
	private Transform playerObject;
	public GameObject graphic;

	//return whether this is ranged
	public override bool IsRanged() { return true;}
	
	/// <summary>
	/// Weapons start hidden until the holder calls show.
	/// </summary>
	void Awake() {
		hide();
	}
	
	public void setPlayerObject(Transform player) {
		playerObject = player;
		fireProjectile = player.GetComponent<FireProjectile>();
	}

	void Start() {
		if (sourceType == FirePositionType.Point) {
			firePoint = firePosition.position;
		}
		clipCurrent = clipSize;
	}

	// Update is called once per frame
	void Update () {
		// Nothing works until setPlayerObject has supplied a FireProjectile.
		if (!fireProjectile) {
			print("ERROR");
			return;
		}

		fireTimeCurrent += Time.smoothDeltaTime;
		bulletTimeCurrent += Time.smoothDeltaTime;
		// A readjusting bullet is pinned to the muzzle and turned toward the current target each
		// frame.
		if (lastReadjustShot) {
			lastReadjustShot.position = firePosition.position;
			lastReadjustShot.rotation = fireProjectile.getRotationToTarget();
		}
		
		// An empty clip starts reloading automatically; the clip refills fully once reloadTime has
		// passed.
		if (!reloading && clipCurrent <= 0) {
			reloadTimeCurrent = 0;
			reloading = true;
		}
		
		if (reloading) {
			reloadTimeCurrent += Time.smoothDeltaTime;
			if (reloadTimeCurrent > reloadTime) {
				clipCurrent = clipSize;
				reloading = false;
			}
		}

		//In update, if there are bullets yet to be fireed, and it is time to fire another bullet, then fire a bullet.
		if (bulletsToFire > 0 && bulletTimeCurrent > bulletDelay) {
			Shoot();
			bulletTimeCurrent = 0;
			bulletsToFire--;
		}
		
	}
	
	//Returns whether the currently selected weapon can fire
	//in terms of reload and clipsize, but does not perform
	//an action succeed or fail as it is up to cameraMovement
	//to allocate the ammo
	public override bool CanFire() {
		// Kept in step with the check in Fire so a true result means Fire will shoot.
		return clipCurrent >= MIN_CLIP && fireTimeCurrent > fireDelay;
	}
	
	//Fires the gun
	public override void Fire(Quaternion fireAngle) {
		
		currentFireAngle = fireAngle;

		//fire rate is the same no matter what. it is set by the player.
		if (clipCurrent >= MIN_CLIP && fireTimeCurrent > fireDelay)
		{
			fireTimeCurrent = 0;
			// A whole burst costs one clip round, however many numberOfShots it has.
			clipCurrent--;

			//If there is no bulletDelay, automatically create all of the bullets with no delay.
			if (bulletDelay == 0) {
				for (int i = 0; i < numberOfShots; i++) {
					Shoot();
				}
			//Otherwise shortly after, create one bullet without delay, and create the others over numberOfBullets*bulletDelay
			} else {
				Shoot();
				// A new Fire resets the pending count, dropping any leftover bullets from the
				// previous burst.
				bulletsToFire = numberOfShots-1;
				bulletTimeCurrent = 0;
			}


		}
	}
	
	//Shoots a bullet from the currentfireAngle or ammoAim
	//and causes noise and alerts nearby monsters
	public void Shoot() {
		Transform objectShot = null;

		if (sourceType == FirePositionType.Point) {

			firePoint = firePosition.position;
			currentFireAngle = fireProjectile.getRotationToTarget();
			objectShot = (Transform)Instantiate(bulletObject,
			                                                   firePoint,
			                                                   currentFireAngle*Quaternion.Euler(UnityEngine.Random.Range(-coneSpreadY,coneSpreadY),UnityEngine.Random.Range(-coneSpreadX,coneSpreadX),0));
		} else if (sourceType == FirePositionType.Above) {
			// Fires straight down from aboveDistance over the aimed point.
			firePoint = fireProjectile.getTarget()+new Vector3(0,aboveDistance,0);
			currentFireAngle = Quaternion.Euler(90,0,0);
			objectShot = (Transform)Instantiate(bulletObject,
			                                                          firePoint,
			                                                          currentFireAngle*Quaternion.Euler(UnityEngine.Random.Range(-coneSpreadY,coneSpreadY),UnityEngine.Random.Range(-coneSpreadX,coneSpreadX),0));
		} else if (sourceType == FirePositionType.Sky) {
			// Sky shots start at a random X and Z around the world origin, not around the player.
			firePoint = new Vector3(UnityEngine.Random.Range(-SkyRange,SkyRange),SkyHeight,UnityEngine.Random.Range(-SkyRange,SkyRange));
			currentFireAngle = fireProjectile.getRotationToTarget();
			objectShot = (Transform)Instantiate(bulletObject,
			                                                         firePoint,
			                                                         currentFireAngle*Quaternion.Euler(UnityEngine.Random.Range(-coneSpreadY,coneSpreadY),UnityEngine.Random.Range(-coneSpreadX,coneSpreadX),0));
		}
		CreateNoise();


		// Only the newest readjusting bullet is steered; older ones keep their course.
		if (readjustShots) {
			lastReadjustShot = objectShot;
		}


	}
	
	public Vector3 GetFirePosition() {
		return firePoint;
	}
	
	//Create the noise for the gun firing, with a linear
	//falloff over the distance
	private void CreateNoise() {
		Collider[] hitColliders = Physics.OverlapSphere(GetFirePosition(), shotNoiseRadius);
		for (int i = 0; i < hitColliders.Length; i++) {
			Alertable alertable= hitColliders[i].GetComponent<Alertable>();
			if (alertable) {
				// Distance is measured from the weapon, not the fire point, e.g. radius 30 and
				// distance 15 gives 75 of 150; it can go below zero.
				alertable.Alert(soundAlertPower*(shotNoiseRadius - (Vector3.Magnitude(alertable.transform.position - transform.position)))/shotNoiseRadius);
			}
		}
	}

	public override void show() {
		if (graphic) {
			graphic.SetActive(true);
		}
	}
	
	public override void hide() {
		if (graphic) {
			graphic.SetActive(false);
		}
	}

	//Ammunition types
	public enum AmmoType {AMMO_NONE, AMMO_PISTOL, AMMO_MACHINE_GUN, AMMO_SHOTGUN, AMMO_SNIPER, AMMO_ROCKET};
	//What point to fire the bullets from for the first frame
	public enum FirePositionType {Point, Above, Sky};
}
