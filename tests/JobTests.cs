/*
 * Drives the game either through Program.Run, fed host commands as text with its console output
 * captured, or directly through the Game helpers and the engine's live objects, then asserts on
 * positions, components and draw calls. Engine, scene and GlobalVariables state is static and
 * outlives each call, so objects found after a Host run show where that run left them. The tests
 * swap Console.Out and share that state, which holds only because test parallelization is disabled
 * for the assembly. Frame counts are the timing in these tests: each assertion sits at a frame
 * count where a behaviour must or must not have happened.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of ../shared/jobs.md, through the game's scripts as the host joins them.
public class JobTests
{
	/// <summary>
	/// Joins the commands with newlines into one script and returns everything Program.Run printed;
	/// the finally puts the real console back even when Run throws, so later tests and the test
	/// runner still write to it.
	/// </summary>
	static string Host (params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			Program.Run (new StringReader (string.Join ("\n", commands)));
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	/// <summary>
	/// Returns the last output line that begins with start, so a later "show" wins over an earlier
	/// one; Last throws when no line matches, which fails the test.
	/// </summary>
	static string Line (string output, string start)
	{
		return output.Split ('\n').Last (l => l.StartsWith (start));
	}

	/// <summary>
	/// The camera rig is the transform that PlayerAim holds, not a child looked up by name.
	/// </summary>
	static Transform Rig (GameObject player)
	{
		return player.GetComponent<PlayerAim> ().camera;
	}

	[Fact]
	public void MenuButtonsLightUpUnderTheMouse ()
	{
		// The hover over Start stays in effect for "show Start", so that line must report the grey
		// colour; after "hover Exit" the live objects show Start back to white and Exit grey.
		string output = Host ("frames 1", "hover Start", "show Start", "hover Exit");
		Assert.Contains ("renderer on " + Color.grey, Line (output, "Start "));
		Assert.Contains ("renderer on " + Color.white, Program.Describe (GameObject.Find ("Start")));
		Assert.Contains ("renderer on " + Color.grey, Program.Describe (GameObject.Find ("Exit")));
	}

	[Fact]
	public void MenuStartHidesTheTitlePlaysTheLightsThenShowsThePanel ()
	{
		// Hover then Click register the press, and the single frame lets the menu act on it before
		// the title, lights and panel are checked.
		Game.Load ("MainMenu");
		Engine.Hover (Game.Find ("Start"));
		Engine.Click ();
		Game.Frames (1);
		Animation lights = Game.Get<Animation> ("MainMenuController");
		Assert.Null (Game.Find ("Title"));
		Assert.True (lights.IsPlaying ("Default Take"));
		// A speed of 1 means the take runs forward at normal rate.
		Assert.Equal (1, lights ["Default Take"].speed);
		// The panel is still absent right after the click and must appear within the next 50
		// frames, after the lights.
		Assert.Null (Game.Find ("Panel"));
		Game.Frames (50);
		Assert.NotNull (Game.Find ("4 Players"));
		Transform camera = Game.Find ("Menu Camera").transform, goal = Game.Find ("Camera Position 0").transform;
		// The distance is sampled once and again 20 frames later, so the camera only has to be
		// closing on the first camera position, not to have reached it.
		float before = Vector3.Distance (camera.position, goal.position);
		Game.Frames (20);
		Assert.True (Vector3.Distance (camera.position, goal.position) < before);
	}

	[Fact]
	public void MenuChoiceLoadsTheGameWithThatManyPlayersAndExitQuits ()
	{
		// The 60 frames let the menu animation finish before "3 Players" exists to be hovered.
		string output = Host ("hover Start", "click", "frames 60", "hover 3 Players", "click", "frames 3");
		Assert.Contains ("loaded gridWorldScene", output);
		// GlobalVariables keeps the choice after the host run ends, and the loaded level must
		// spawn exactly that many tagged players.
		Assert.Equal (3, GlobalVariables.playerNum);
		Assert.Equal (3, Game.Players ().Length);
		// The output must end on the quit line, so the "show" after it adds nothing.
		Assert.EndsWith ("quit\n", Host ("hover Exit", "click", "frames 5", "show"));
	}

	[Theory]
	[InlineData (1)]
	[InlineData (2)]
	[InlineData (3)]
	[InlineData (4)]
	public void GameSetupPlacesThePlayersWithTheirCamerasAndViewports (int count)
	{
		// Expected viewport per player count, indexed views[count - 1][i] and given from the
		// bottom-left as in Unity; for 3 players the first two split the top half and the third
		// takes the whole bottom half.
		Rect[][] views = {
			new[] { new Rect (0, 0, 1, 1) },
			new[] { new Rect (0, 0.5f, 1, 0.5f), new Rect (0, 0, 1, 0.5f) },
			new[] { new Rect (0, 0.5f, 0.5f, 0.5f), new Rect (0.5f, 0.5f, 0.5f, 0.5f), new Rect (0, 0, 1, 0.5f) },
			new[] { new Rect (0, 0.5f, 0.5f, 0.5f), new Rect (0.5f, 0.5f, 0.5f, 0.5f), new Rect (0, 0, 0.5f, 0.5f), new Rect (0.5f, 0, 0.5f, 0.5f) }
		};
		Game.Load ("gridWorldScene", count);
		GameObject[] players = Game.Players ();
		Assert.Equal (count, players.Length);
		for (int i = 0; i < count; i++) {
			Assert.Equal (i + 1, players [i].GetComponent<PlayerId> ().playerId);
			Assert.Equal (Game.Find ("Start " + (i + 1)).transform.position, players [i].transform.position);
			Transform rig = Rig (players [i]);
			Assert.Equal (players [i].transform.Find ("CameraPosition").position, rig.position);
			Assert.True (rig.position.z < players [i].transform.position.z);
			PlayerAim aim = players [i].GetComponent<PlayerAim> ();
			// Only the first player must find an aim target; for any player that has one, the
			// rig-to-target distance must match GetDistance within 0.01.
			Assert.True (i > 0 || aim.HasTarget ());
			Assert.True (!aim.HasTarget () || Math.Abs (Vector3.Distance (rig.position, aim.GetTargetPoint ()) - aim.GetDistance ()) < 0.01f);
			Rect view = rig.Find ("Main Camera").GetComponent<Camera> ().rect;
			Assert.Equal (views [count - 1] [i], view);
			HudBar health = rig.GetComponent<HudManager> ().health;
			// The health bar sits 1/64 of the viewport's width (0.015625) in from its left edge in
			// screen pixels.
			Assert.Equal (view.x * Screen.width + 0.015625f * view.width * Screen.width, health.x, 3);
			// GUI y counts down from the top, so the viewport's top edge is (1 - y - height) *
			// Screen.height; with 2 players, player 1 has y 0.5 and height 0.5, which gives 0 +
			// Screen.height / 64.
			Assert.Equal ((1 - view.y - view.height) * Screen.height + view.height * Screen.height / 32, health.y, 3);
		}
	}

	[Fact]
	public void HudBarsFollowHealthManaAndStamina ()
	{
		Game.Load ("gridWorldScene", 2);
		// 14 draw calls for 2 players means 7 per HUD, of which one per player is a texture.
		Assert.Equal (2 * 7, Engine.drawn.Count);
		Assert.Equal (2, Engine.drawn.Count (d => d.kind == "DrawTexture"));
		GameObject player = Game.Players () [0];
		HudManager hud = Rig (player).GetComponent<HudManager> ();
		// Fill is the width of the last drawn rect at the bar's y divided by the bar's full width,
		// so it relies on each bar having its own y; a full bar gives 1.
		Func<HudBar, float> fill = bar => Engine.drawn.Last (d => d.rect.y == bar.y).rect.width / bar.width;
		Assert.Equal (1, fill (hud.health), 3);
		player.GetComponent<PlayerHealth> ().ChangeHP (-50);
		player.GetComponent<PlayerMana> ().ChangeMP (-20);
		Game.Set ("Vertical1", 1);
		Game.Set ("Sprint1", 1);
		Game.Frames (25);
		Assert.Equal (player.GetComponent<PlayerHealth> ().GetHp () / 100, fill (hud.health), 3);
		// Fill must track GetHp after 25 frames and stay under 0.52 after the 50 damage, so any
		// regeneration over those frames stays small.
		Assert.True (fill (hud.health) < 0.52f);
		Assert.Equal (0.6f, fill (hud.mana), 3);
		// Stamina drains while sprinting forward; the bar is only matched to 2 decimals.
		Assert.Equal (player.GetComponent<PlayerStamina> ().GetStamina () / 100, fill (hud.stamina), 2);
		Assert.True (fill (hud.stamina) < 0.9f);
	}

	[Fact]
	public void MovingWalksJogsSprintsAndJumpsTheWayThePlayerFaces ()
	{
		Game.Load ("gridWorldScene");
		GameObject player = Game.Players () [0];
		Animation clips = player.transform.Find ("PlayerCharacter2").GetComponent<Animation> ();
		// Turning 90 degrees of yaw makes the player's forward +x, so all movement below shows up
		// in position.x.
		player.transform.rotation = Quaternion.Euler (0, 90, 0);
		Game.Set ("Vertical1", 1);
		Game.Frames (50);
		// 50 frames at full input move exactly 3.5, that is 0.07 per frame, with y resting at 1.2
		// on the ground.
		Assert.Equal (new Vector3 (3.5f, 1.2f, 0), player.transform.position);
		Assert.True (clips.IsPlaying ("jog"));
		Game.Set ("Vertical1", 0.5f);
		Game.Frames (5);
		Assert.True (clips.IsPlaying ("Walk"));
		Game.Set ("Vertical1", 1);
		Game.Set ("Sprint1", 1);
		Game.Frames (50);
		Assert.True (clips.IsPlaying ("Sprint"));
		// 50 sprinting frames must cover more than 5.9, well over the 3.5 of jogging.
		Assert.True (player.transform.position.x > 3.5f + 5.9f);
		Assert.True (Game.Until (() => !player.GetComponent<PlayerStamina> ().CanSprint (), 500));
		Game.Frames (1);
		float x = player.transform.position.x;
		Game.Frames (10);
		// Once stamina runs out the player falls back to 0.07 per frame: 10 frames give 0.7 with
		// Sprint1 still held.
		Assert.Equal (x + 0.7f, player.transform.position.x, 3);
		Assert.False (player.GetComponent<PlayerStamina> ().CanSprint ());

		Game.Set ("Vertical1", 0.3f);
		Game.Set ("Jump1", 1);
		// Jump1 is held for 2 frames so the jump registers before it is released.
		Game.Frames (2);
		Game.Set ("Jump1", 0);
		Assert.True (clips.IsPlaying ("JumpForwards"));
		Assert.True (player.transform.position.y > 1.3f);
		Assert.True (Game.Until (() => player.GetComponent<CharacterController> ().isGrounded, 100));
		Assert.Equal (1.2f, player.transform.position.y, 3);

		Game.Set ("Horizontal1", 1);
		Game.Frames (20);
		// Strafing right makes the weapon holder lag to the left in local space by more than 0.05.
		Assert.True (player.transform.Find ("WeaponHolder").localPosition.x < -0.05f);
	}

	[Fact]
	public void LookingTurnsThePlayerTiltsTheCameraAndAWallPullsItIn ()
	{
		Game.Load ("gridWorldScene");
		GameObject player = Game.Players () [0];
		Transform target = player.transform.Find ("CameraTarget"), position = player.transform.Find ("CameraPosition");
		Game.Set ("Mouse X 1", 2);
		Game.Set ("Mouse Y 1", -1);
		Game.Frames (25);
		// 25 frames of Mouse X at 2 turn the body 30 degrees, 1.2 per frame; Mouse Y at -1 tilts
		// the camera target down 7.5, 0.3 per frame.
		Assert.Equal (30, player.transform.eulerAngles.y, 1);
		Assert.Equal (7.5f, target.localEulerAngles.x, 1);
		Game.Set ("Mouse X 1", 0);
		Game.Set ("Mouse Y 1", 0);
		// 150 idle frames let the rig settle on the camera position and the aim catch up.
		Game.Frames (150);
		PlayerAim aim = player.GetComponent<PlayerAim> ();
		Transform rig = Rig (player);
		Assert.True (aim.HasTarget ());
		// The aim point must lie straight along the rig's forward, within 1 degree.
		Assert.Equal (0, Vector3.Angle (aim.GetTargetPoint () - rig.position, rig.forward), 1);
		Assert.Equal (position.position, rig.position);
		Assert.Equal (4, Vector3.Distance (target.position, position.position), 1);
		player.transform.rotation = Quaternion.identity;
		Game.Set ("Vertical1", -1);
		Game.Frames (80);
		// Facing +z and walking backwards brings a wall between target and camera, which must pull
		// the camera within 3 of the target instead of the free distance of 4.
		Assert.True (Vector3.Distance (target.position, position.position) < 3);
	}

	[Fact]
	public void WeaponsSitInTheHandsCycleFireAndSwing ()
	{
		Game.Load ("gridWorldScene");
		GameObject player = Game.Players () [0];
		PlayerWeapon[] weapons = player.GetComponentInChildren<WeaponLoader> ().getWeaponObjects ();
		// The first weapon hangs from the left hand and the sixth from the right; the blade's
		// model is hidden while the rifle is selected.
		Assert.Equal ("hand_L", weapons [0].transform.parent.name);
		Assert.Equal ("hand_R", weapons [5].transform.parent.name);
		Assert.Null (Game.Find ("Blade Model"));
		// The 30 frames pass before the first shot, as in every firing test here.
		Game.Frames (30);
		Game.Press ("Fire11");
		Assert.Single (Engine.Live (), g => g.name == "Bullet(Clone)");
		Game.Frames (10);
		// One press makes one bullet at once and three within the next ten frames.
		Assert.Equal (3, Engine.Live ().Count (g => g.name == "Bullet(Clone)"));

		for (int i = 1; i <= 5; i++) {
			Game.Press ("NextWeapon1");
			Game.Frames (10);
			// Each press plus 10 frames must advance the selection by exactly one, from 1 to 5.
			Assert.Equal (i, player.GetComponent<FireProjectile> ().selectedWeapon);
		}
		Assert.Null (Game.Find ("Rifle Model"));
		Assert.NotNull (Game.Find ("Blade Model"));
		Game.Frames (30);
		Game.Press ("Fire11");
		Assert.True (player.transform.Find ("PlayerCharacter2").GetComponent<Animation> ().IsPlaying ("attackForwards"));
		// The sword attack turns the blade's trail on.
		Assert.True (weapons [5].GetComponent<TrailRenderer> ().enabled);
		GameObject crate = Engine.Live ().First (g => g.name == "Crate");
		crate.transform.position = weapons [5].transform.position + Vector3.forward;
		Game.Frames (1);
		// The crate, put one unit ahead of the blade during the swing, must be gone a frame later;
		// Assert.False uses the engine's object-to-bool conversion, which is false for a destroyed
		// object.
		Assert.False (crate);
	}

	[Fact]
	public void ProjectilesDamageSteerBeamAndExplode ()
	{
		Game.Load ("gridWorldScene");
		GameObject player = Game.Players () [0];
		GameObject crate = Engine.Live ().First (g => g.name == "Crate");
		player.transform.position = new Vector3 (6, 1.2f, 0);
		Game.Frames (30);
		Game.Press ("Fire11");
		Game.Frames (20);
		Assert.False (crate);
		// The wreck moving toward +z shows the shot's push carried into the wreck.
		Assert.True (Game.Get<Rigidbody> ("Crate Wreck(Clone)").velocity.z > 0);

		PlayerWeapon[] weapons = player.GetComponentInChildren<WeaponLoader> ().getWeaponObjects ();
		crate = Game.Find ("Crate");
		player.transform.position = new Vector3 (8, 1.2f, 0);
		Game.Press ("NextWeapon1");
		Game.Frames (30);
		Game.Press ("Fire11");
		Game.Frames (10);
		LineRenderer line = Engine.Live ().First (g => g.name == "Beam(Clone)").GetComponent<LineRenderer> ();
		// The beam must end about 0.75 short of the second crate, on its near side, within 0.15.
		Assert.Equal (crate.transform.position.z - 0.75f, line.points [1].z, 0.15f);
		// The second crate must be left at 20 - 50 * 0.2 = 10 HP.
		Assert.Equal (20 - 50 * 0.2f, crate.GetComponent<Destructable> ().GetHP (), 1);
		Assert.Contains (Engine.Live (), g => g.name == "Beam(Clone)(Clone)" && g.GetComponent<LineRenderer> ().enabled);
		// A beam fired from 50 up, pitched 60 degrees upward, hits nothing; after it is turned 6
		// degrees its end must follow to 100 units along the new forward.
		Transform miss = (Transform)UnityEngine.Object.Instantiate (weapons [1].GetComponent<RangedWeapon> ().bulletObject, new Vector3 (0, 50, 0), Quaternion.Euler (-60, 0, 0));
		Game.Frames (3);
		miss.rotation = Quaternion.Euler (-60, 6, 0);
		Game.Frames (1);
		Vector3[] ends = miss.GetComponent<LineRenderer> ().points;
		Assert.Equal (miss.position + miss.forward * 100, ends [1]);

		Transform rocket = (Transform)UnityEngine.Object.Instantiate (weapons [2].GetComponent<RangedWeapon> ().bulletObject, new Vector3 (0, 1, 20), Quaternion.Euler (0, 30, 0));
		Game.Frames (10);
		Transform guard = Game.Find ("Leaper").transform;
		// A rocket placed at (0, 1, 20) with 30 degrees of yaw must turn within 10 frames to point
		// within 25 degrees of the Leaper.
		Assert.True (Vector3.Angle (rocket.forward, guard.position - rocket.position) < 25);

		// The strike weapon's explosion prefab is spawned on its own near the crate to check that
		// the blast grows past scale 2, hurts the crate below 10 HP and pushes it toward +z.
		Transform blast = (Transform)UnityEngine.Object.Instantiate (weapons [3].GetComponent<RangedWeapon> ().bulletObject.GetComponent<ContinuousFire> ().explosionObject, new Vector3 (8, 0, 6), Quaternion.identity);
		Game.Frames (30);
		Assert.True (blast.localScale.x > 2);
		Assert.True (crate.GetComponent<Destructable> ().GetHP () < 10);
		Assert.True (crate.GetComponent<Rigidbody> ().velocity.z > 0);
	}

	[Fact]
	public void BreakablesGiveWayToAMovingWreckThatSinksAndGoes ()
	{
		Game.Load ("gridWorldScene");
		GameObject crate = Engine.Live ().First (g => g.name == "Crate");
		crate.GetComponent<Rigidbody> ().velocity = new Vector3 (1, 0, 0);
		// While the crate survives, ChangeHP returns its own transform; the blow that breaks it
		// returns the wreck instead, which takes over the crate's velocity.
		Transform same = crate.GetComponent<Destructable> ().ChangeHP (-5);
		Assert.Equal (crate.transform, same);
		Transform wreck = crate.GetComponent<Destructable> ().ChangeHP (-20);
		Assert.Equal ("Crate Wreck(Clone)", wreck.name);
		Assert.Equal (new Vector3 (1, 0, 0), wreck.rigidbody.velocity);
		Game.Frames (1);
		// The crate itself goes only once a frame has run, not inside ChangeHP.
		Assert.False (crate);
		Game.Frames (50);
		Assert.True (wreck.position.y < 0.5f);
		Game.Frames (110);
		// The wreck sinks under 0.5 within 50 frames and is gone by 160.
		Assert.False (wreck);

		Alertable guard = Game.Get<Alertable> ("Guard");
		Game.Get<Destructable> ("Guard").ChangeHP (-1);
		// Any damage to a guard, even 1 HP, alerts it.
		Assert.True (guard.alerted);
	}

	[Fact]
	public void PlayerHealthHasInvincibilityRegenerationKnockbackAndGoesDown ()
	{
		Game.Load ("gridWorldScene");
		GameObject player = Game.Players () [0];
		PlayerHealth health = player.GetComponent<PlayerHealth> ();
		health.ChangeHP (-10);
		health.ChangeHP (-10);
		// The second hit right after the first does nothing, so only 10 of the 20 is lost.
		Assert.Equal (90, health.GetHp ());
		Game.Frames (50);
		// 50 frames of regeneration give back 1 HP.
		Assert.Equal (91, health.GetHp (), 2);
		health.AddKnockBack (new Vector3 (0.5f, 0, 0));
		Game.Frames (10);
		Assert.True (player.transform.position.x > 1);
		health.ChangeHP (-200);
		Assert.False (health.IsAlive ());
		// The blow of 200 downs the player: no control, the PlayerKO layer, and Revivable switched
		// on.
		Assert.False (player.GetComponent<CharacterMovement> ().canControl);
		Assert.Equal (LayerMask.NameToLayer ("PlayerKO"), player.layer);
		Assert.True (player.GetComponent<Revivable> ().enabled);
		Vector3 at = player.transform.position;
		Game.Set ("Vertical1", 1);
		Game.Frames (20);
		Assert.Equal (at, player.transform.position);
		// A downed player ignores movement input and stays at 0 HP, not below.
		Assert.Equal (0, health.GetHp ());
	}

	[Fact]
	public void InteractOpensAndClosesTheDoorAndRevivesATeamMate ()
	{
		Game.Load ("gridWorldScene", 2);
		GameObject[] players = Game.Players ();
		Transform door = Game.Find ("Door").transform;
		Game.Set ("Horizontal1", -1);
		// 72 frames walking left bring player 1 within reach of the door.
		Game.Frames (72);
		Game.Set ("Horizontal1", 0);
		Game.Set ("Interact1", 1);
		Game.Frames (45);
		Assert.False (Game.Get<DoorInteraction> ("Door").open);
		Game.Frames (10);
		// Opening takes between 45 and 55 held frames; the door swings to 90 degrees of yaw.
		Assert.True (Game.Get<DoorInteraction> ("Door").open);
		Assert.Equal (90, door.eulerAngles.y, 1);
		Game.Frames (55);
		Assert.False (Game.Get<DoorInteraction> ("Door").open);
		// Still holding Interact for another 55 frames closes it again to 0.
		Assert.Equal (0, door.eulerAngles.y, 1);
		Game.Set ("Interact1", 0);

		PlayerHealth down = players [1].GetComponent<PlayerHealth> ();
		down.ChangeHP (-1000);
		players [0].transform.position = new Vector3 (0, 1.2f, 0);
		// Player 1 faces +x toward the downed team mate from the origin.
		players [0].transform.rotation = Quaternion.Euler (0, 90, 0);
		Game.Frames (2);
		Game.Set ("Interact1", 1);
		Game.Frames (240);
		Assert.False (down.IsAlive ());
		Assert.True (Game.Until (() => down.IsAlive (), 20));
		// The revive completes after 240 to 260 held frames and leaves 32 HP with control and the
		// Player layer back.
		Assert.Equal (32, down.GetHp (), 1);
		Assert.True (players [1].GetComponent<CharacterMovement> ().canControl);
		Assert.Equal (LayerMask.NameToLayer ("Player"), players [1].layer);
	}

	[Fact]
	public void GuardsPatrolSpotRaiseTheAlarmAttackSearchAndPatrolAgain ()
	{
		Game.Load ("gridWorldScene");
		// The level restarts: the guards find the alarms of the new scene.
		Application.LoadLevel ("gridWorldScene");
		Game.Frames (2);
		GameObject player = Game.Players () [0];
		Transform leaper = Game.Find ("Leaper").transform, warbot = Game.Find ("Warbot").transform;
		Animation walk = warbot.Find ("Warbot Model").GetComponent<Animation> ();
		// The Warbot's walk speed reaches 0 while it pauses on patrol and rises above 0.9 when it
		// walks on.
		Assert.True (Game.Until (() => walk ["Walk"].speed == 0, 150));
		Assert.True (Game.Until (() => walk ["Walk"].speed > 0.9f, 100));
		Vector3 start = leaper.position;
		Game.Frames (150);
		Assert.True (Vector3.Distance (start, leaper.position) > 1);
		// Patrolling moves the Leaper more than 1 without alerting it.
		Assert.False (Game.Get<Alertable> ("Leaper").alerted);

		Game.Set ("Vertical1", 1);
		// 250 frames walking forward bring the player into the guards' sight.
		Game.Frames (250);
		Game.Set ("Vertical1", 0);
		EnemyCommand command = Game.Get<EnemyCommand> ("EnemyCommand");
		Assert.True (Game.Until (() => Game.Find ("Enemies").GetComponentsInChildren<Alertable> ().Any (a => a.alerted), 600));
		Assert.True (Game.Until (() => command.IsAlerted (), 600));
		Assert.True (Game.Find ("Enemies").GetComponentsInChildren<Alertable> ().All (a => a.alerted));
		// Once the command is alerted every guard is alerted and the Cruiser's hangar is switched
		// on.
		Assert.True (Game.Find ("Cruiser").GetComponentInChildren<Hangar> ().enabled);
		PlayerHealth health = player.GetComponent<PlayerHealth> ();
		Assert.True (Game.Until (() => health.GetHp () < 80, 500));

		health.ChangeHP (-1000);
		// With the player down the Leaper calms within 1000 frames and patrols again.
		Assert.True (Game.Until (() => !Game.Get<Alertable> ("Leaper").alerted, 1000));
		Assert.True (Game.Get<NPCPatrol> ("Leaper").enabled);
	}

	[Fact]
	public void ReinforcementsLaunchFlyDropAndRefill ()
	{
		Game.Load ("gridWorldScene");
		Assert.True (Game.Until (() => Game.Find ("Drop Pod") == null, 200));
		// The drop pod lands and goes within 200 frames, leaving two troopers.
		Assert.Equal (2, Engine.Live ().Count (g => g.name == "Trooper(Clone)"));
		Game.Frames (200);
		// No dropship is sent before the alarm.
		Assert.Null (Game.Find ("Dropship(Clone)"));
		Game.Get<EnemyCommand> ("EnemyCommand").Alert ();
		Assert.True (Game.Until (() => Game.Find ("Dropship(Clone)") != null, 200));
		GameObject ship = Game.Find ("Dropship(Clone)");
		Renderer doors = ship.transform.Find ("Doors").renderer;
		// The doors hide while the ship is landed, below 5 high, and the fourth enemy it brings is
		// already alerted.
		Assert.True (Game.Until (() => !doors.enabled, 1500));
		Assert.True (ship.transform.position.y < 5);
		Alertable[] enemies = Game.Find ("Enemies").GetComponentsInChildren<Alertable> ();
		Assert.Equal (4, enemies.Length);
		Assert.True (enemies [3].alerted);
		Assert.True (Game.Until (() => doors.enabled, 200));
		// Once the doors are back they stay on for 200 frames, and the ship climbs above 25.
		Assert.False (Game.Until (() => !doors.enabled, 200));
		Assert.True (Game.Until (() => ship.transform.position.y > 25, 1500));
		Game.Frames (100);
		ship.GetComponent<Destructable> ().ChangeHP (-40);
		Game.Frames (1);
		Assert.False (doors.enabled);
		Func<int> ships = () => Engine.Live ().Count (g => g.name == "Dropship(Clone)");
		// After the hit of 40 the doors go off and two objects named Dropship(Clone) are live; the
		// hit of 100 leaves one, and there are two again within 200 frames.
		Assert.Equal (2, ships ());
		ship.GetComponent<Destructable> ().ChangeHP (-100);
		Game.Frames (1);
		Assert.Equal (1, ships ());
		Assert.True (Game.Until (() => ships () == 2, 200));

		Transform spawner = Game.Find ("Spawner").transform;
		Assert.True (Game.Until (() => Engine.Live ().Any (g => g.name == "Crate(Clone)"), 300));
		Vector3 offset = Engine.Live ().First (g => g.name == "Crate(Clone)").transform.position - spawner.position;
		// The spawned crate appears exactly 3 from the spawner.
		Assert.Equal (3, offset.magnitude, 3);
	}
}
