/*
 * Builds the game's two levels in code: Register hands each builder to Engine.RegisterLevel, and
 * Engine.Load calls the builder after clearing the scene, so every load makes fresh objects. Obj,
 * Box, Paint and Clip are small makers that both builders share. Objects passed through
 * Engine.Prefab stay outside the scene and are only there to be copied. Helpers such as Crate,
 * Guard, Gun and Shot build these prefabs and hand back a transform or script for a field.
 */
using System;
using UnityEngine;

// The game's two levels, built in code where Unity would load scene files: "MainMenu" and
// "gridWorldScene" with the prefabs that the game's scripts copy.
public static class Levels
{
	public static void Register ()
	{
		// These names are the keys that Engine.Load looks up when Application.LoadLevel is called,
		// so they must match the strings passed there.
		Engine.RegisterLevel ("MainMenu", MainMenu);
		Engine.RegisterLevel ("gridWorldScene", GridWorld);
	}

	/// <summary>
	/// Creates a named object under parent, or at the root when parent is null. The parent is set
	/// before localPosition, so x, y and z are measured from the parent. For example, Obj("Pivot",
	/// door, -1, 0, 0) with the door at (-5, 1.5, 3) lands at world (-6, 1.5, 3).
	/// </summary>
	static GameObject Obj (string name, GameObject parent, float x, float y, float z)
	{
		GameObject g = new GameObject (name);
		if (parent != null) {
			g.transform.parent = parent.transform;
		}
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	/// <summary>
	/// Returns the collider so callers can also set isTrigger on it.
	/// </summary>
	static Collider Box (GameObject g, float x, float y, float z)
	{
		Collider c = g.AddComponent<Collider> ();
		c.size = new Vector3 (x, y, z);
		return c;
	}

	static Renderer Paint (GameObject g, Color color)
	{
		Renderer r = g.AddComponent<Renderer> ();
		r.material.color = color;
		return r;
	}

	/// <summary>
	/// Loop clips repeat and Once clips play through a single time; length is in seconds.
	/// </summary>
	static AnimationClip Clip (string name, float length, WrapMode wrap)
	{
		AnimationClip clip = new AnimationClip (name);
		clip.length = length;
		clip.wrapMode = wrap;
		return clip;
	}

	// The menu: a title, Start, Credits and Exit, and the player-count panel that Start reveals.
	static void MainMenu ()
	{
		GameObject camera = Obj ("Menu Camera", null, 0, 2, -12);
		camera.AddComponent<Camera> ();
		GameObject position0 = Obj ("Camera Position 0", null, 4, 1, -6);
		position0.transform.rotation = Quaternion.Euler (0, -20, 0);
		GameObject title = Obj ("Title", null, 0, 4, 0);
		Paint (title, Color.white);
		GameObject panel = Obj ("Panel", null, 4, 0, 0);

		GameObject controllerObject = Obj ("MainMenuController", null, 0, 0, 0);
		Animation lights = controllerObject.AddComponent<Animation> ();
		lights.AddClip (Clip ("Default Take", 2, WrapMode.Loop));
		MainMenuController controller = controllerObject.AddComponent<MainMenuController> ();
		controller.timeToNextChange = 1;
		// The single menu camera point is a bare transform at (4, 1, -6), turned 20 degrees about
		// y. It is not a camera.
		controller.cameraPositions = new Transform[] { position0.transform };
		controller.textToHide = new GameObject[] { title };
		controller.textToShow = new GameObject[] { panel };
		controller.mainMenu = lights;
		controller.camera = camera.transform;

		// Each button sets exactly one of isStart, isCredits, isExit or isPlayerNum. The top-level
		// buttons stack at x = 0 with y 2, 1 and 0.
		Button ("Start", null, 0, 2).isStart = true;
		Button ("Credits", null, 0, 1).isCredits = true;
		Button ("Exit", null, 0, 0).isExit = true;
		// The count buttons are children of the panel at (4, 0, 0). With y = 3 - n, 1 Player lands
		// at world (4, 2, 0) and 4 Players at (4, -1, 0). Only n == 1 gets the singular name.
		for (int n = 1; n <= 4; n++) {
			MainMenuActivator count = Button (n == 1 ? "1 Player" : n + " Players", panel, 0, 3 - n);
			count.isPlayerNum = true;
			count.playerNum = n;
		}
	}

	/// <summary>
	/// Every menu button is a white box 2 wide, 0.8 high and 0.2 deep. The activator is returned so
	/// the caller can set which action it runs.
	/// </summary>
	static MainMenuActivator Button (string name, GameObject parent, float x, float y)
	{
		GameObject button = Obj (name, parent, x, y, 0);
		Paint (button, Color.white);
		Box (button, 2, 0.8f, 0.2f);
		return button.AddComponent<MainMenuActivator> ();
	}

	// The game: players start near the origin facing +z, the guards patrol around z = 35, the
	// cruiser waits high beyond them.
	static void GridWorld ()
	{
		// The ground is 1 thick and centered at y = -0.5, so its top is at y = 0. The 2-high
		// crates and guards placed at y = 1 rest on that top.
		GameObject ground = Obj ("Ground", null, 0, -0.5f, 0);
		Box (ground, 200, 1, 200);
		// The back wall spans x -15 to 15 at z = -6, behind the start points. The side wall spans
		// z 0 to 20 at x = 15.
		GameObject wall = Obj ("Wall", null, 0, 2, -6);
		Box (wall, 30, 4, 1);
		GameObject sideWall = Obj ("Side Wall", null, 15, 2, 10);
		Box (sideWall, 1, 4, 20);

		// One crate prefab is built for the Spawner to copy, plus two crates placed in the scene.
		// Each Crate call also makes its own wreck prefab.
		Transform crate = Crate (Engine.Prefab (new GameObject ("Crate")));
		Crate (Obj ("Crate", null, 6, 1, 8));
		Crate (Obj ("Crate", null, 8, 1, 8));
		GameObject spawner = Obj ("Spawner", null, 20, 1, 30);
		Spawner spawn = spawner.AddComponent<Spawner> ();
		spawn.radius = 3;
		spawn.cooldown = 5;
		spawn.obj = crate;

		// The pivot child sits at the door's left edge, because the box is 2 wide and the pivot is
		// 1 left of its center.
		GameObject door = Obj ("Door", null, -5, 1.5f, 3);
		Box (door, 2, 3, 0.3f);
		Paint (door, Color.white);
		DoorInteraction hinge = door.AddComponent<DoorInteraction> ();
		hinge.interactTime = 1;
		hinge.pivotPoint = Obj ("Pivot", door, -1, 0, 0).transform;

		GameObject setupObject = Obj ("GameSetup", null, 0, 0, 0);
		GameSetup setup = setupObject.AddComponent<GameSetup> ();
		setup.playerPrefab = Player ();
		setup.mainCameraPrefab = CameraRig ("Main Camera Rig");
		setup.secondaryCameraPrefab = CameraRig ("Camera Rig");
		// Four start points, one for each player count the menu offers. They are children of
		// GameSetup at the origin, so local x values 0, 3, -3 and 6 are also world x. The height y
		// = 1.2 is half the 2.4-high player controller.
		setup.playerStartPosition = new Transform[4];
		float[] startX = { 0, 3, -3, 6 };
		for (int i = 0; i < 4; i++) {
			setup.playerStartPosition [i] = Obj ("Start " + (i + 1), setupObject, startX [i], 1.2f, 0).transform;
		}

		// The trooper prefab is a kind 0 (shooting) guard, and the dropship and drop pod are given
		// it to deploy.
		Transform trooper = Guard (Engine.Prefab (new GameObject ("Trooper")), 0);
		// Enemies sits at the origin, so the guards' local positions are world positions inside
		// the patrol square of path 0 (x -6 to 6, z 30 to 40).
		GameObject enemies = Obj ("Enemies", null, 0, 0, 0);
		Guard (Obj ("Guard", enemies, -4, 1, 32), 0);
		Guard (Obj ("Leaper", enemies, 0, 1, 36), 1);
		Guard (Obj ("Warbot", enemies, 4, 1, 32), 2);

		// Alarm.Activate finds the command object by the name "EnemyCommand", so this object must
		// keep that name.
		GameObject command = Obj ("EnemyCommand", null, 0, 1, 44);
		command.AddComponent<EnemyCommand> ().alarmGetCooldown = 2;
		// The two search points land at world (-8, 1, 24) and (8, 1, 24), between the starts and
		// the patrol.
		GameObject search = Obj ("Search Locations", null, 0, 1, 24);
		Obj ("Search West", search, -8, 0, 0);
		Obj ("Search East", search, 8, 0, 0);
		// The two alarms are tagged "Alarm" and sit at x = -10 and 10, on the command object's
		// line z = 44.
		foreach (float x in new float[] { -10, 10 }) {
			GameObject alarm = Obj ("Alarm", null, x, 1, 44);
			alarm.tag = "Alarm";
			Paint (alarm, Color.red);
			alarm.AddComponent<Alarm> ();
		}

		// The last argument picks the dock index. -1 matches no index, so the ground patrol has no
		// dock. 0 makes Point0 at (0, 26, 80), the highest point of the sky route, the dock.
		Path ("WaypointPatrolPath0", new Vector3[] { new Vector3 (-6, 1, 30), new Vector3 (6, 1, 30), new Vector3 (6, 1, 40), new Vector3 (-6, 1, 40) }, -1);
		Path ("WaypointPatrolPath1", new Vector3[] { new Vector3 (0, 26, 80), new Vector3 (0, 15, 50), new Vector3 (0, 3, 20), new Vector3 (20, 15, 45) }, 0);

		GameObject cruiser = Obj ("Cruiser", null, 0, 30, 90);
		cruiser.AddComponent<CaptialShipAI> ();
		// The hangar must stay a child of the cruiser, because CaptialShipAI.Alert enables the
		// Hangars in its children. It starts disabled so nothing launches before that alert; its
		// world place is (0, 27, 85).
		GameObject hangarObject = Obj ("Hangar", cruiser, 0, -3, -5);
		Hangar hangar = hangarObject.AddComponent<Hangar> ();
		hangar.enabled = false;
		hangar.spawnPosition = hangarObject.transform;
		hangar.shipToSpawn = Dropship (trooper);
		hangar.alertSpeed = 10;
		hangar.spawnTime = 3;

		GameObject pod = Obj ("Drop Pod", null, -15, 25, 20);
		Box (pod, 2, 2, 2);
		Paint (pod, Color.grey);
		DropPodDeploy deploy = pod.AddComponent<DropPodDeploy> ();
		deploy.speed = -0.2f;
		// The same trooper prefab is listed twice, so the pod has two entries to deploy.
		deploy.newObjects = new Transform[] { trooper, trooper };
	}

	/// <summary>
	/// Makes a destructable brown crate on the given object, whether it is a prefab or a scene
	/// object, and returns its transform.
	/// </summary>
	static Transform Crate (GameObject crate)
	{
		Box (crate, 1.5f, 2, 1.5f);
		Paint (crate, new Color (0.6f, 0.4f, 0.2f));
		crate.AddComponent<Rigidbody> ().mass = 2;
		Destructable hp = crate.AddComponent<Destructable> ();
		hp.maxHP = 20;
		// The wreck has its own Rigidbody because BulletMovement pushes the rigidbody of the
		// transform that Destructable.ChangeHP returns, instead of the hit body.
		GameObject wreck = Engine.Prefab (new GameObject ("Crate Wreck"));
		Paint (wreck, new Color (0.3f, 0.2f, 0.1f));
		wreck.AddComponent<Rigidbody> ();
		wreck.AddComponent<Decay> ().duration = 3;
		wreck.AddComponent<RagdollController> ().totalMass = 10;
		// Planks sit at local x -0.5 and 0.5 (i - 0.5 for i = 0 and 1). As children, they are
		// copied along with the wreck.
		for (int i = 0; i < 2; i++) {
			Obj ("Plank", wreck, i - 0.5f, 0, 0).AddComponent<Rigidbody> ().mass = 0.5f;
		}
		hp.destroyedObject = wreck.transform;
		return crate.transform;
	}

	/// <summary>
	/// Each point is a child of a path object at the origin, so the given coordinates are world
	/// ones. Every point waits 1, and only the index equal to dock is a dock point.
	/// </summary>
	static void Path (string name, Vector3[] points, int dock)
	{
		GameObject path = Obj (name, null, 0, 0, 0);
		path.AddComponent<WaypointPath> ();
		for (int i = 0; i < points.Length; i++) {
			Waypoint point = Obj ("Point" + i, path, points [i].x, points [i].y, points [i].z).AddComponent<Waypoint> ();
			point.waitTime = 1;
			point.dockPoint = i == dock;
		}
	}

	// A guard on the ground patrol; kind 0 shoots, 1 leaps, 2 is the warbot that rams.
	static Transform Guard (GameObject guard, int kind)
	{
		guard.tag = "Enemy";
		guard.layer = LayerMask.NameToLayer ("Enemy");
		Box (guard, 1, 2, 1);
		Paint (guard, Color.red);
		guard.AddComponent<NavMeshAgent> ().speed = 2;
		Alertable alert = guard.AddComponent<Alertable> ();
		NPCVision vision = guard.AddComponent<NPCVision> ();
		vision.visionDistance = 20;
		// Vision alerts through this guard's own Alertable, which turns alerted on once its level
		// reaches the default threshold of 100.
		vision.objToAlert = alert;
		NPCPatrol patrol = guard.AddComponent<NPCPatrol> ();
		patrol.patrolSpeed = 2;
		patrol.stoppingDistance = 0.5f;
		guard.AddComponent<NPCEnemyAI> ().runSpeed = 4;
		guard.AddComponent<Destructable> ().maxHP = 30;
		// Kind 0 returns here with a gun and its own bullet prefab, so it never gets MeleeEnemy.
		// Any other kind falls through to the melee setup, and only kind 2 adds the ram and the
		// walk animation.
		if (kind == 0) {
			RangedEnemy gun = guard.AddComponent<RangedEnemy> ();
			gun.chaseSpeed = 4;
			gun.gunRange = 20;
			// The gun point is 0.5 up and 0.6 forward, just past the body's front face at z = 0.5.
			gun.firePosition = Obj ("Gun", guard, 0, 0.5f, 0.6f).transform;
			GameObject bullet = Engine.Prefab (new GameObject ("Enemy Bullet"));
			Paint (bullet, Color.red);
			BulletMovement flight = bullet.AddComponent<BulletMovement> ();
			flight.speed = 20;
			flight.damage = 5;
			gun.bullet = bullet.transform;
			return guard.transform;
		}
		MeleeEnemy leap = guard.AddComponent<MeleeEnemy> ();
		leap.chaseSpeed = 4;
		leap.leapRange = 4;
		leap.leapForce = 6;
		leap.leapUpForce = 3;
		leap.leapTime = 0.6f;
		leap.leapImpactForce = 0.5f;
		if (kind == 2) {
			// The warbot's leap range of 1.5 replaces the 4 set above.
			leap.leapRange = 1.5f;
			// The ram spans z 0.6 to 1.2 in front of the 1-deep body. Because it is a trigger, its
			// overlaps send OnTriggerEnter instead of OnCollisionEnter.
			GameObject ram = Obj ("Ram", guard, 0, 0, 0.9f);
			Box (ram, 1.2f, 1, 0.6f).isTrigger = true;
			Ram push = ram.AddComponent<Ram> ();
			push.damage = 15;
			push.collisionForce = 0.3f;
			// At y = -1, the model sits at the bottom of the 2-high body box.
			GameObject model = Obj ("Warbot Model", guard, 0, -1, 0);
			Animation walk = model.AddComponent<Animation> ();
			walk.AddClip (Clip ("Walk", 1, WrapMode.Loop));
			WarbotAnimation legs = guard.AddComponent<WarbotAnimation> ();
			legs.animationPlayer = walk;
			// Reading the clip back by its name makes walkAnimation the same clip that was just
			// added.
			legs.walkAnimation = walk ["Walk"].clip;
			legs.normalSpeed = 2;
		}
		return guard.transform;
	}

	// The dropship flies the sky route and drops troopers low or when badly hit.
	static Transform Dropship (Transform trooper)
	{
		GameObject ship = Engine.Prefab (new GameObject ("Dropship"));
		Box (ship, 3, 2, 5);
		Paint (ship, Color.grey);
		// Kinematic, so Engine.Move does not move it by velocity and BulletMovement.Hit does not
		// push it.
		ship.AddComponent<Rigidbody> ().isKinematic = true;
		ship.AddComponent<Destructable> ().maxHP = 60;
		SkyPatrol patrol = ship.AddComponent<SkyPatrol> ();
		patrol.patrolRoute = 1;
		patrol.rotationSpeed = 3;
		patrol.stoppingDistance = 2;
		DropshipDeploy deploy = ship.AddComponent<DropshipDeploy> ();
		deploy.objectsToSpawn = new Transform[] { trooper };
		// At z = -2.5, the doors sit on the rear face of the 5-long hull.
		GameObject doors = Obj ("Doors", ship, 0, 0, -2.5f);
		Paint (doors, Color.grey);
		deploy.doorsToHide = doors.transform;
		deploy.doorRespawnTime = 3;
		return ship.transform;
	}

	// The player: its body, the camera points, the model with its bones and clips, and the weapons.
	static Transform Player ()
	{
		GameObject player = Engine.Prefab (new GameObject ("Player"));
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer ("Player");
		PlayerId id = player.AddComponent<PlayerId> ();
		player.AddComponent<PlayerInput> ();
		player.AddComponent<CharacterController> ().size = new Vector3 (1, 2.4f, 1);
		player.AddComponent<CharacterMovement> ();
		player.AddComponent<FireProjectile> ();
		player.AddComponent<PlayerAim> ();
		PlayerHealth health = player.AddComponent<PlayerHealth> ();
		health.maxHp = 100;
		player.AddComponent<PlayerStamina> ();
		player.AddComponent<PlayerMana> ().maxMP = 50;
		player.AddComponent<PlayerInteract> ().interactDist = 8;
		player.AddComponent<PlayerAnimation> ();
		player.AddComponent<Revivable> ().enabled = false;
		Knockbackable knockback = player.AddComponent<Knockbackable> ();
		knockback.mass = 1;
		knockback.friction = 5;
		// The body gets the MouseX axis, and the camera target child below gets the MouseY axis.
		player.AddComponent<SuperMouseLook> ().axes = SuperMouseLook.RotationAxes.MouseX;

		// The camera target is 0.6 up, and the camera point sits 4 behind it, matching
		// placement.distance.
		GameObject target = Obj ("CameraTarget", player, 0, 0.6f, 0);
		GameObject position = Obj ("CameraPosition", player, 0, 0.6f, -4);
		target.AddComponent<SuperMouseLook> ().axes = SuperMouseLook.RotationAxes.MouseY;
		RayCameraPlacement placement = target.AddComponent<RayCameraPlacement> ();
		placement.location = position.transform;
		placement.distance = 4;
		placement.collisionOffset = 0.3f;

		// At y = -1.2, the model sits at the bottom of the 2.4-high controller.
		GameObject model = Obj ("PlayerCharacter2", player, 0, -1.2f, 0);
		Animation clips = model.AddComponent<Animation> ();
		// The looping clips last 1 second and the one-shot clips last 0.5.
		foreach (string name in new string[] { "Walk", "jog", "Sprint" }) {
			clips.AddClip (Clip (name, 1, WrapMode.Loop));
		}
		foreach (string name in new string[] { "JumpForwards", "jumpSide", "jumpBack", "attackForwards" }) {
			clips.AddClip (Clip (name, 0.5f, WrapMode.Once));
		}
		id.playerObject = model.transform;
		// A bone chain: hips 1 up from metarig, spine 0.2 above the hips, chest 0.4 above the
		// spine. Each side adds a shoulder 0.3 out and 0.2 up, an upper arm a third of that
		// further out (0.1), a forearm 0.3 down and a hand 0.3 down and 0.2 forward.
		GameObject spine = Obj ("spine", Obj ("hips", Obj ("metarig", model, 0, 0, 0), 0, 1, 0), 0, 0.2f, 0);
		GameObject chest = Obj ("chest", spine, 0, 0.4f, 0);
		foreach (string side in new string[] { "L", "R" }) {
			float x = side == "L" ? -0.3f : 0.3f;
			GameObject arm = Obj ("upper_arm_" + side, Obj ("shoulder_" + side, chest, x, 0.2f, 0), x / 3, 0, 0);
			Obj ("hand_" + side, Obj ("forearm_" + side, arm, 0, -0.3f, 0), 0, -0.3f, 0.2f);
		}

		GameObject holder = Obj ("WeaponHolder", player, 0, 0, 0);
		WeaponLoader loader = holder.AddComponent<WeaponLoader> ();
		loader.offset = new Vector3 (0, 0, 0.8f);
		// The order of this array matters, because the lines below reach the rifle at index 0 and
		// the beam gun at index 1 by position.
		loader.weaponPrefabs = new PlayerWeapon[] {
			Gun ("Rifle", Shot ("Bullet", 40, 10, false), RangedWeapon.FirePositionType.Point, 10, 0.3f, 3),
			Gun ("Beam Gun", Beam (), RangedWeapon.FirePositionType.Point, 5, 0.5f, 1),
			Gun ("Homing Launcher", Shot ("Homing Rocket", 15, 20, true), RangedWeapon.FirePositionType.Point, 4, 0.8f, 1),
			Gun ("Strike", Strike (), RangedWeapon.FirePositionType.Above, 2, 1, 1),
			Gun ("Meteor Shower", Shot ("Meteor", 40, 20, false), RangedWeapon.FirePositionType.Sky, 6, 0.5f, 3),
			Blade ()
		};
		loader.weaponPrefabs [0].GetComponent<RangedWeapon> ().bulletDelay = 0.05f;
		loader.weaponPrefabs [0].GetComponent<RangedWeapon> ().coneSpreadX = 2;
		loader.weaponPrefabs [0].GetComponent<RangedWeapon> ().coneSpreadY = 2;
		loader.weaponPrefabs [1].GetComponent<RangedWeapon> ().readjustShots = true;
		holder.AddComponent<MovementInfluenced> ();
		return player.transform;
	}

	/// <summary>
	/// Builds a weapon prefab. clip, delay and shots become clipSize, fireDelay and numberOfShots;
	/// the rifle, for example, holds 10, waits 0.3 and fires 3. Every gun reloads in 1.5 and gets
	/// aboveDistance 30.
	/// </summary>
	static PlayerWeapon Gun (string name, Transform shot, RangedWeapon.FirePositionType source, int clip, float delay, int shots)
	{
		GameObject gun = Engine.Prefab (new GameObject (name));
		gun.AddComponent<SnapTo> ();
		RangedWeapon weapon = gun.AddComponent<RangedWeapon> ();
		weapon.sourceType = source;
		// The muzzle is 0.5 in front of the weapon's origin.
		weapon.firePosition = Obj ("Muzzle", gun, 0, 0, 0.5f).transform;
		weapon.bulletObject = shot;
		weapon.clipSize = clip;
		weapon.fireDelay = delay;
		weapon.reloadTime = 1.5f;
		weapon.numberOfShots = shots;
		weapon.aboveDistance = 30;
		GameObject model = Obj (name + " Model", gun, 0, 0, 0);
		Paint (model, Color.grey);
		weapon.graphic = model;
		return weapon;
	}

	static Transform Shot (string name, float speed, int damage, bool homing)
	{
		GameObject shot = Engine.Prefab (new GameObject (name));
		// The PlayerBullet layer keeps these shots out of the raycasts of any BulletMovement left
		// on its default mask, which leaves out the Player and PlayerBullet layers.
		shot.layer = LayerMask.NameToLayer ("PlayerBullet");
		Paint (shot, Color.white);
		BulletMovement flight = shot.AddComponent<BulletMovement> ();
		flight.speed = speed;
		flight.damage = damage;
		if (homing) {
			shot.AddComponent<HomingBullet> ().angularVelocity = 3;
		}
		return shot.transform;
	}

	/// <summary>
	/// Shared base of the beam and the strike bolt. The kinematic body keeps Engine.Move from
	/// moving it by velocity, and the LineRenderer is its graphic; Program.Describe prints that
	/// renderer's first two points.
	/// </summary>
	static ContinuousFire Laser (string name)
	{
		GameObject laser = Engine.Prefab (new GameObject (name));
		laser.layer = LayerMask.NameToLayer ("PlayerBullet");
		laser.AddComponent<Rigidbody> ().isKinematic = true;
		ContinuousFire fire = laser.AddComponent<ContinuousFire> ();
		fire.graphic = laser.AddComponent<LineRenderer> ();
		return fire;
	}

	static Transform Beam ()
	{
		ContinuousFire beam = Laser ("Beam");
		beam.life = 1;
		beam.instantDist = 100;
		beam.bulletDamagePerSecond = 50;
		beam.bulletImpactForce = 50;
		beam.reflective = true;
		beam.reflectionsLeft = 2;
		return beam.transform;
	}

	// A bolt that falls from above the aimed point and blows up where it lands.
	static Transform Strike ()
	{
		ContinuousFire strike = Laser ("Strike Bolt");
		strike.instant = false;
		strike.speed = 100;
		strike.life = 0.35f;
		strike.bulletDamagePerSecond = 100;
		strike.explosive = true;
		// Each Strike call makes its own explosion prefab, which grows from 0.5 to 5 over 1
		// second.
		GameObject blast = Engine.Prefab (new GameObject ("Explosion"));
		Paint (blast, new Color (1, 0.5f, 0));
		Explosion explosion = blast.AddComponent<Explosion> ();
		explosion.startExplosionSize = 0.5f;
		explosion.endExplosionSize = 5;
		explosion.duration = 1;
		explosion.force = 200;
		explosion.upwardsMod = 1;
		strike.explosionObject = blast.transform;
		return strike.transform;
	}

	static PlayerWeapon Blade ()
	{
		GameObject blade = Engine.Prefab (new GameObject ("Blade"));
		blade.layer = LayerMask.NameToLayer ("PlayerBullet");
		blade.AddComponent<SnapTo> ();
		// The blade's 0.8 hit cube is a trigger, so its overlaps arrive as OnTriggerEnter. Its
		// trail starts off.
		Box (blade, 0.8f, 0.8f, 0.8f).isTrigger = true;
		MeleeWeapon weapon = blade.AddComponent<MeleeWeapon> ();
		weapon.attackTime = 0.5f;
		weapon.attackDelay = 0.3f;
		weapon.trail = blade.AddComponent<TrailRenderer> ();
		weapon.trail.enabled = false;
		GameObject model = Obj ("Blade Model", blade, 0, 0, 0);
		Paint (model, Color.white);
		// Saved hidden, as the guns hide themselves in Awake.
		model.SetActive (false);
		weapon.graphic = model;
		return weapon;
	}

	// A camera rig: the HUD, the snap and follow scripts, and the camera itself as a child.
	static Transform CameraRig (string name)
	{
		// Called twice, so the main and secondary rigs are separate prefabs with identical parts.
		GameObject rig = Engine.Prefab (new GameObject (name));
		rig.AddComponent<HudManager> ();
		rig.AddComponent<CameraSnap> ();
		rig.AddComponent<CameraFollow> ();
		Obj ("Main Camera", rig, 0, 0, 0).AddComponent<Camera> ();
		return rig.transform;
	}
}
