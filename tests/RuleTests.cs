/*
 * Each test loads the grid level through the Game helpers, often switches off vision, patrol or
 * other guards so that one rule acts alone, then calls the game's methods or holds inputs for set
 * frame counts. The assertions bracket timings between two frame counts and check both sides of a
 * branch, such as alerted and not, and in reach and out. The last test feeds Program.Run a script
 * and checks its error line, its field and method dump and its draw lines.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests
{
	/// <summary>
	/// Index follows the loader's order: 0 is the rifle, 3 the strike, 4 the meteors.
	/// </summary>
	static RangedWeapon Weapon (GameObject player, int index)
	{
		return player.GetComponentInChildren<WeaponLoader> ().getWeaponObjects () [index].GetComponent<RangedWeapon> ();
	}

	[Fact]
	public void AlertableGathersEbbsAndStartsCalmAfterClearing ()
	{
		Game.Load ("gridWorldScene");
		Alertable alert = Game.Get<Alertable> ("Guard");
		// With vision off only the Alert calls below change the guard's alert level.
		Game.Get<NPCVision> ("Guard").enabled = false;
		alert.Alert (60);
		Assert.False (alert.alerted);
		Game.Frames (50);
		alert.Alert (60);
		// Two calls of 60 with 50 frames between them do not alert, so the level ebbs over time.
		Assert.False (alert.alerted);
		alert.Alert (-40);
		alert.Alert (60);
		// A negative amount lowers the level, so -40 then 60 still falls short, while the next 30
		// tips it over.
		Assert.False (alert.alerted);
		alert.Alert (30);
		Assert.True (alert.alerted);
		alert.alerted = false;
		alert.Alert (60);
		// Clearing alerted by hand must leave the guard calm enough that a single 60 does not
		// alert it again.
		Assert.False (alert.alerted);
	}

	[Fact]
	public void ShotNoiseAlertsGuardsNearThatShotOnly ()
	{
		Game.Load ("gridWorldScene");
		foreach (NPCVision vision in Game.Find ("Enemies").GetComponentsInChildren<NPCVision> ()) {
			vision.enabled = false;
		}
		GameObject player = Game.Players () [0];
		Transform near = Game.Find ("Guard").transform, far = Game.Find ("Warbot").transform;
		near.GetComponent<NPCPatrol> ().enabled = false;
		far.GetComponent<NPCPatrol> ().enabled = false;
		Game.Frames (30);
		Game.Press ("NextWeapon1");
		Game.Frames (30);
		player.transform.position = new Vector3 (-10, 1.2f, 37);
		player.transform.rotation = Quaternion.Euler (0, -90, 0);
		near.position = new Vector3 (-10, 1, 32);
		// The near guard is 5 from the player; the far one is about 32 away, at 14 along x and 29
		// along z.
		far.position = new Vector3 (4, 1, 8);
		Game.Frames (2);
		Game.Press ("Fire11");
		Game.Frames (2);
		Assert.True (near.GetComponent<Alertable> ().alerted);
		// The beam's noise reaches only the near guard.
		Assert.False (far.GetComponent<Alertable> ().alerted);
	}

	[Fact]
	public void RangedWeaponsEmptyTheClipReloadAndFireFromAboveOrTheSky ()
	{
		Game.Load ("gridWorldScene");
		GameObject player = Game.Players () [0];
		RangedWeapon rifle = Weapon (player, 0);
		Game.Frames (30);
		Game.Set ("Fire11", 1);
		Game.Frames (10);
		// After 10 frames of holding fire the rifle can no longer fire, and it is still unable 160
		// frames later.
		Assert.False (rifle.CanFire ());
		Game.Frames (160);
		Assert.False (rifle.CanFire ());
		GameObject[] fired = Engine.Live ().Where (g => g.name == "Bullet(Clone)").ToArray ();
		Game.Frames (10);
		Game.Set ("Fire11", 0);
		// No bullet appears in the last 10 held frames, so the clip is empty rather than on a
		// short cooldown.
		Assert.DoesNotContain (Engine.Live (), g => g.name == "Bullet(Clone)" && !fired.Contains (g));
		Game.Frames (80);
		// 80 frames after letting go the reload is done.
		Assert.True (rifle.CanFire ());

		RangedWeapon strike = Weapon (player, 3);
		for (int i = 0; i < 3; i++) {
			Game.Press ("NextWeapon1");
			Game.Frames (10);
		}
		Game.Frames (30);
		Vector3 aimed = player.GetComponent<PlayerAim> ().GetTargetPoint ();
		Game.Press ("Fire11");
		Transform bolt = Game.Find ("Strike Bolt(Clone)").transform;
		// The strike bolt starts 30 straight above the aimed point and points down.
		Assert.Equal (aimed + new Vector3 (0, 30, 0), bolt.position);
		Assert.Equal (Vector3.down, bolt.forward);
		Assert.True (Game.Until (() => Game.Find ("Explosion(Clone)") != null, 30));

		RangedWeapon meteors = Weapon (player, 4);
		Game.Press ("NextWeapon1");
		Game.Frames (30);
		Game.Press ("Fire11");
		Vector3 sky = meteors.GetFirePosition ();
		Assert.Equal (3, Engine.Live ().Count (g => g.name == "Meteor(Clone)" && g.transform.position.y > 45));
		Assert.Equal (meteors.SkyHeight, sky.y);
		// Three meteors start above 45; the fire position is at SkyHeight, with x within plus or
		// minus SkyRange.
		Assert.InRange (sky.x, -meteors.SkyRange, meteors.SkyRange);
	}

	[Fact]
	public void SearchPointsAreTheContainersChildrenEvenWhenAllAreFull ()
	{
		Game.Load ("gridWorldScene");
		EnemyCommand command = Game.Get<EnemyCommand> ("EnemyCommand");
		string[] searched = Enumerable.Range (0, 7).Select (i => command.GetSearchPoint (command.RequestSearchPoint ()).name).ToArray ();
		Assert.DoesNotContain ("Search Locations", searched);
		// Seven requests never give the container itself, and "Search East" comes 3 times, so
		// points are handed out again once all are taken.
		Assert.Equal (3, searched.Count (n => n == "Search East"));
	}

	[Fact]
	public void AGuardSearchesANewPointEachTimeAndNoPointTwice ()
	{
		Game.Load ("gridWorldScene");
		// With the only player down and the command alerted, the Leaper has no one to chase and
		// only searches.
		Game.Players () [0].GetComponent<PlayerHealth> ().ChangeHP (-1000);
		Game.Get<EnemyCommand> ("EnemyCommand").alerted = true;
		Alertable leaper = Game.Get<Alertable> ("Leaper");
		foreach (string point in new string[] { "Search West", "Search East" }) {
			leaper.Alert (10000);
			Assert.True (Game.Until (() => !leaper.alerted, 1000));
			// Each time it calms it must be within 3 of the next point, West and then East.
			Assert.True (Vector3.Distance (leaper.transform.position, Game.Find (point).transform.position) < 3);
		}
	}

	[Fact]
	public void SwitchingWeaponsDelaysTheNextShot ()
	{
		Game.Load ("gridWorldScene");
		Game.Frames (30);
		Game.Press ("NextWeapon1");
		Game.Set ("Fire11", 1);
		Game.Frames (20);
		// The press takes one frame, so the first beam comes between 21 and 31 frames after the
		// switch.
		Assert.Null (Game.Find ("Beam(Clone)"));
		Game.Frames (10);
		Assert.NotNull (Game.Find ("Beam(Clone)"));
	}

	[Fact]
	public void BulletsHitWithinTheirMaskAndExpire ()
	{
		Game.Load ("gridWorldScene", 2);
		GameObject[] players = Game.Players ();
		Transform shot = Game.Get<RangedEnemy> ("Guard").bullet;
		Transform enemyBullet = (Transform)UnityEngine.Object.Instantiate (shot, new Vector3 (3, 1.2f, -3), Quaternion.identity);
		// The mask leaves out only the Enemy layer, so the bullet can hit the second player.
		enemyBullet.GetComponent<BulletMovement> ().layerMask = ~(1 << LayerMask.NameToLayer ("Enemy"));
		Game.Frames (10);
		Assert.False (enemyBullet);
		Assert.Equal (95, players [1].GetComponent<PlayerHealth> ().GetHp (), 0);
		// The hit costs 5 HP and pushes the second player toward +z.
		Assert.True (players [1].transform.position.z > 0);

		Transform own = Weapon (players [0], 0).bulletObject;
		Transform playerBullet = (Transform)UnityEngine.Object.Instantiate (own, new Vector3 (0, 1.2f, -3), Quaternion.identity);
		Game.Frames (10);
		Assert.True (playerBullet);
		// The player's own bullet passes through player 1 without harm and lives on.
		Assert.Equal (100, players [0].GetComponent<PlayerHealth> ().GetHp (), 0);
		Game.Frames (145);
		// It expires between 10 and 155 frames after it was spawned.
		Assert.False (playerBullet);
	}

	[Theory]
	[InlineData ("Guard")]
	[InlineData ("Leaper")]
	[InlineData ("Warbot")]
	public void EachGuardKindHurtsAPlayerItSees (string name)
	{
		Game.Load ("gridWorldScene");
		GameObject player = Game.Players () [0];
		GameObject guard = Game.Find (name);
		foreach (NPCEnemyAI other in Game.Find ("Enemies").GetComponentsInChildren<NPCEnemyAI> ()) {
			// Only the guard under test stays active.
			other.gameObject.SetActive (other.gameObject == guard);
		}
		Game.Get<EnemyCommand> ("EnemyCommand").alerted = true;
		guard.transform.position = new Vector3 (0, 1, 6);
		// The guard is placed 6 ahead and turned toward -z, facing the player.
		guard.transform.rotation = Quaternion.Euler (0, 180, 0);
		guard.GetComponent<Alertable> ().Alert (1000);
		Assert.True (Game.Until (() => player.GetComponent<PlayerHealth> ().GetHp () < 95, 300));
	}

	[Fact]
	public void DestructablesHealWithoutAlertAndGiveWayOnce ()
	{
		Game.Load ("gridWorldScene");
		Destructable guard = Game.Get<Destructable> ("Guard");
		Game.Get<NPCVision> ("Guard").enabled = false;
		Assert.Equal (guard.transform, guard.ChangeHP (5));
		// Healing adds to the guard's HP (to 35) and does not alert it.
		Assert.Equal (35, guard.GetHP ());
		Assert.False (Game.Get<Alertable> ("Guard").alerted);
		Assert.Equal (guard.transform, guard.ChangeHP (-35));
		// Reaching 0 still returns the transform; only the next blow returns null, turns the
		// collider off at once and removes the guard a frame later.
		Assert.Null (guard.ChangeHP (-1));
		Assert.False (guard.collider.enabled);
		Game.Frames (1);
		Assert.Null (Game.Find ("Guard"));

		Destructable crate = Game.Get<Destructable> ("Crate");
		Assert.NotEqual (crate.transform, crate.ChangeHP (-25));
		Assert.Equal (crate.transform, crate.ChangeHP (-25));
		// The crate breaks once: the second blow returns the old crate's transform and makes no
		// second wreck.
		Assert.Single (Engine.Live (), g => g.name == "Crate Wreck(Clone)");
	}

	[Fact]
	public void InteractionRestartsWhenLetGoOrOutOfReach ()
	{
		Game.Load ("gridWorldScene");
		GameObject player = Game.Players () [0];
		DoorInteraction door = Game.Get<DoorInteraction> ("Door");
		player.transform.position = new Vector3 (-5, 1.2f, 0);
		Game.Frames (2);
		Game.Set ("Interact1", 1);
		Game.Frames (40);
		Game.Set ("Interact1", 0);
		Game.Frames (1);
		Game.Set ("Interact1", 1);
		Game.Frames (40);
		// Letting go for one frame restarts the count, so two holds of 40 do not open the door.
		Assert.False (door.open);
		player.transform.position = new Vector3 (-5, 1.2f, -10);
		Game.Frames (60);
		// Out of reach for 60 held frames also does not open it.
		Assert.False (door.open);
		player.transform.position = new Vector3 (-5, 1.2f, 0);
		Game.Frames (55);
		// Back in reach, 55 frames open the door.
		Assert.True (door.open);
	}

	[Fact]
	public void WithoutControlThePlayerOnlyFalls ()
	{
		Game.Load ("gridWorldScene");
		GameObject player = Game.Players () [0];
		player.GetComponent<CharacterMovement> ().canControl = false;
		player.transform.position = new Vector3 (0, 3, 0);
		Game.Set ("Vertical1", 1);
		Game.Set ("Jump1", 1);
		Game.Frames (50);
		// Without control, movement and jump inputs are ignored and the player only falls from 3
		// to the ground at 1.2.
		Assert.Equal (new Vector3 (0, 1.2f, 0), player.transform.position);
		Assert.True (player.GetComponent<CharacterController> ().isGrounded);
	}

	[Fact]
	public void HostSetsNamesWithSpacesAndShowsFieldsMethodsAndDrawing ()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			// "set Mouse X 1 2" sets the input named "Mouse X 1" to 2; the last word is the value.
			Program.Run (new StringReader ("hover Nothing\nhover Start\nclick\nframes 60\nhover 1 Player\nclick\nframes 3\nset Mouse X 1 2\nframes 5\nshow Player(Clone)\nquit\nshow"));
		} finally {
			Console.SetOut (console);
		}
		string[] lines = output.ToString ().Split ('\n');
		// The unknown name's error is the second line of output.
		Assert.Equal ("no active object named Nothing", lines [1]);
		string player = lines.Single (l => l.StartsWith ("Player(Clone) pos"));
		Assert.Contains ("| PlayerHealth maxHp=100 ", player);
		Assert.Contains (" IsAlive()=True GetHp()=100.00", player);
		// 5 frames at 2 give 6 degrees of yaw, the 1.2 per frame of the look test.
		Assert.Contains (" rot (0.00, 6.00, 0.00)", player);
		Assert.Equal (7, lines.Count (l => l.StartsWith ("gui ")));
		// One player gives 7 gui lines, one of them the texture at (500, 372, 24, 24).
		Assert.Equal ("gui DrawTexture (500.00, 372.00, 24.00, 24.00)", lines.Single (l => l.StartsWith ("gui DrawTexture")));
	}
}
