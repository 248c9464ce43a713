/*
 * Checks the game's scripts by playing frames on the scene Example builds: each test sets
 * positions, velocities, input or damage, calls Scene.Play or Scene.Frame, then asserts positions,
 * enabled flags, counts or mixer values. Scene, Time, Input and the axes are static, so parallel
 * runs are turned off, and xUnit's new instance per test builds a fresh Example whose constructor
 * clears what the last test left. Helpers put the player beside the car, copy the pedestrian
 * prefab and add plain boxes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Car;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test builds the example's scene, as the start does, and plays frames through the stand-in.
public class GameTests {
	Example game = new Example ();

	/// <summary>
	/// The car stands at z 6 with its back face at z 4, so the player at z 3 is beside it; 5 frames
	/// let the button show before Click, which does nothing while it is hidden.
	/// </summary>
	void EnterCar () {
		game.player.transform.position = new Vector3 (0, 0, 3);
		Scene.Play (0.1f);
		game.Click ();
	}

	/// <summary>
	/// Instantiate copies the inactive prefab hierarchy into the scene as active, repoints
	/// references inside it at the copies and wakes it; default rotation holds zero angles.
	/// </summary>
	AIChar Pedestrian (float x, float z) => Object.Instantiate (game.pedestrian.transform, new Vector3 (x, 0, z), default).GetComponent<AIChar> ();

	/// <summary>
	/// A box with no body: it blocks rays and overlap queries, but contacts with it are only
	/// reported for objects that have a body.
	/// </summary>
	static GameObject Box (string name, float x, float z, Vector3 size) {
		var g = new GameObject (name);
		g.transform.position = new Vector3 (x, 0, z);
		g.AddComponent<Collider> ().size = size;
		return g;
	}

	[Fact]
	public void PedestriansSpawnAtMarksAndGoWhenFar () {
		Scene.Play (6);
		Assert.InRange (Object.FindObjectsOfType<AIChar> ().Length, 4, 5);
		// Moving the player 200 units off leaves every spawned pedestrian far away.
		game.player.transform.position = new Vector3 (0, 0, -200);
		Scene.Play (3);
		Assert.Empty (Object.FindObjectsOfType<AIChar> ());
	}

	[Fact]
	public void SpawnerNeedsAMark20To40AwayWithGroundAndNoBodyAndStopsAt10 () {
		// Replaces the Example's scene with a minimal one: camera at the origin, ground, spawner,
		// marks.
		Scene.Clear ();
		new GameObject ("Main Camera").AddComponent<Camera> ();
		Box ("Ground", 0, 0, new Vector3 (200, 1, 200));
		var dummy = new GameObject ("Dummy", null, true);
		dummy.AddComponent<ThirdPersonCharacter> ();
		Peshehodes spawner = new GameObject ("Spawner").AddComponent<Peshehodes> ();
		spawner.chars_prefs = new[] { dummy.transform };
		// Per the test's name, the marks 10 and 50 from the camera fall outside 20 to 40, the one
		// at x 30 has the body beside it, and (-30, 2, 0) is the one expected to spawn.
		foreach (Vector3 p in new[] { new Vector3 (10, 2, 0), new Vector3 (50, 2, 0), new Vector3 (0, 5, 30), new Vector3 (30, 2, 0), new Vector3 (-30, 2, 0) })
			new GameObject ("Mark", spawner.transform).transform.position = p;
		// A unit box with a body spanning x 30.5 to 31.5, next to the mark at x 30.
		Box ("Body", 31, 0, Vector3.one).AddComponent<Rigidbody> ();
		// 800 frames, enough for more than 10 spawns, so 10 is the asserted cap.
		Scene.Play (16);
		ThirdPersonCharacter[] spawned = Object.FindObjectsOfType<ThirdPersonCharacter> ();
		Assert.Equal (10, spawned.Length);
		// y 0.5 is the top of the 1-unit-thick ground centred at y 0.
		Assert.All (spawned, s => Assert.True (s.transform.position == new Vector3 (-30, 0.5f, 0)));
	}

	[Fact]
	public void PedestrianWalksToWaypointsOnTheTerrainOnly () {
		// The terrain spans -100 to 100 on x and z, so (150, 150) is off it.
		AIChar walker = Pedestrian (0, -30), lost = Pedestrian (150, 150);
		Scene.Play (5);
		Assert.InRange (walker.transform.position.z, -26.5f, -24);
		Scene.Play (19);
		Vector3 arrived = walker.transform.position;
		Assert.True (Vector3.Distance (arrived, new Vector3 (0, 0, -5)) < 4);
		// It walks on to the next waypoint, which may lead back, so the path walked is summed.
		float path = 0;
		for (int i = 0; i < 8; i++) {
			Scene.Play (0.5f);
			path += Vector3.Distance (walker.transform.position, arrived);
			arrived = walker.transform.position;
		}
		Assert.True (path > 1.5f);
		// Off the terrain the pedestrian stays exactly where it was placed.
		Assert.True (lost.transform.position == new Vector3 (150, 0, 150));
	}

	[Fact]
	public void FighterAttacksTheNearestFightingSpreadsAndABodilessTargetIsDropped () {
		// First is 2 units from the fighter and Second 5; calm is 40 away, and the Rigidbody and
		// CharLife added below make both boxes targets.
		AIChar fighter = Pedestrian (0, -20), calm = Pedestrian (40, -20);
		GameObject first = Box ("First", 2, -20, Vector3.one), second = Box ("Second", -5, -20, Vector3.one);
		foreach (GameObject t in new[] { first, second }) {
			t.AddComponent<Rigidbody> ();
			t.AddComponent<CharLife> ();
		}
		// Lets the new objects run their first frames, Start included, before fighting is switched
		// on.
		Scene.Play (0.1f);
		fighter.FigthingOn ();
		Scene.Play (3);
		Assert.True (Vector3.Distance (fighter.transform.position, first.transform.position) < 1.5f);
		// attack holds the last value the fighter passed to Attake.
		Assert.Equal (1, fighter.character.attack);
		Assert.True (calm.Fighting_mode_ai);
		// The Rigidbody goes at the end of the next frame, after which the fighter turns to
		// Second.
		Object.Destroy (first.GetComponent<Rigidbody> ());
		Scene.Play (4);
		Assert.True (Vector3.Distance (fighter.transform.position, second.transform.position) < 1.5f);
	}

	[Fact]
	public void TouchWalksAlongTheCameraTiltOver03MovesSideways () {
		Input.touch = true;
		Scene.Play (1);
		Vector3 p = game.player.transform.position;
		// 50 frames at speed 4 and 0.02 s each give 4 units, so this is a full-length step each
		// frame along z.
		Assert.True (p == new Vector3 (0, 0, 4));
		Assert.True (Camera.main.transform.position == p + new Vector3 (0, 3, -3));
		Input.touch = false;
		Input.acceleration = new Vector3 (0.3f, 0, 0);
		Scene.Play (1);
		Assert.True (game.player.transform.position == p);
		Input.acceleration = new Vector3 (-0.5f, 0, 0);
		Scene.Play (1);
		// -2 over 1 s at speed 4 means a per-frame move of -0.5 along x, the tilt itself.
		Assert.True (game.player.transform.position == p + new Vector3 (-2, 0, 0));
	}

	[Fact]
	public void EnterButtonShowsNearAParkedCarAndEachClickSwitches () {
		game.player.transform.position = new Vector3 (0, 0, 3);
		// An enabled CarAIControl is expected to keep the button hidden even with the player
		// beside the car.
		game.car.GetComponent<CarAIControl> ().enabled = true;
		Scene.Play (0.1f);
		Assert.False (game.button.activeInHierarchy);
		game.car.GetComponent<CarAIControl> ().enabled = false;
		Scene.Play (0.1f);
		Assert.True (game.button.activeInHierarchy);
		game.Click ();
		Assert.True (CameraFollowCar.Inst.enabled);
		Assert.False (game.player.activeInHierarchy);
		Assert.True (game.car.GetComponent<CarUserControl> ().enabled);
		game.Click ();
		Assert.False (CameraFollowCar.Inst.enabled);
		Assert.False (game.car.GetComponent<CarUserControl> ().enabled);
		// Two units to the car's right; the car is unrotated, so right is +x.
		Assert.True (game.player.transform.position == game.car.transform.position + new Vector3 (2, 0, 0));
		Scene.Play (0.1f);
		Assert.True (game.player.activeInHierarchy);
	}

	[Fact]
	public void TheCarCameraFollowsTheDrivenCarDistBehind () {
		EnterCar ();
		// Accel 0.25 times topSpeed 20 is 5 units a second along z; 3 s carry the car from z 6 to
		// about 21.
		CrossPlatformInputManager.SetAxis ("Vertical", 0.25f);
		Scene.Play (3);
		Vector3 car = game.car.transform.position, cam = Camera.main.transform.position;
		Assert.InRange (car.z, 20, 22);
		Assert.InRange (car.z - cam.z, 7.8f, 8.2f);
		Assert.InRange (cam.y, 3.1f, 3.3f);
	}

	[Fact]
	public void ABurningCarPutsTheDriverOutThenExplodesAndHitsTheNextCar () {
		// The copy's first child is its own Fire, since Clone keeps child order and the wheel is
		// added after it.
		Transform next = Object.Instantiate (game.car.transform, new Vector3 (5, 0, 6), default);
		Box ("Wheel", 5, 6, Vector3.one).transform.parent = next;
		EnterCar ();
		game.car.GetComponent<CarLife> ().SetDamage (500);
		Assert.True (game.fire.activeSelf);
		Scene.Play (9.1f);
		Assert.True (game.player.activeInHierarchy);
		Assert.True (game.car);
		Scene.Play (1);
		Assert.False (game.car);
		Assert.NotNull (GameObject.Find ("Explosion(Clone)"));
		GameObject nextFire = next.GetChild (0).gameObject;
		// 99 more leaves the copy's fire off and 1 more sets it on, which pins down how much the
		// explosion took from it.
		next.GetComponent<CarLife> ().SetDamage (99);
		Assert.False (nextFire.activeSelf);
		next.GetComponent<CarLife> ().SetDamage (1);
		Assert.True (nextFire.activeSelf);
	}

	[Fact]
	public void CrashesCostRelativeSpeedTimesMassOrHalfOwnSpeedAndSparkOver5 () {
		// The mover's front is at z -8 and the car's back at z 4; 12 units at 20 a second meet
		// after 0.6 s, within the 0.8 s played.
		Rigidbody mover = Object.Instantiate (game.car.transform, new Vector3 (0, 0, -10), default).GetComponent<Rigidbody> ();
		mover.velocity = new Vector3 (0, 0, 20);
		Scene.Play (0.8f);
		Assert.NotNull (GameObject.Find ("Sparks(Clone)"));
		// The wall spans x -10.5 to -9.5 and the car's left face is at x -1: 8.5 units at 8 a
		// second take about 1.06 s.
		Box ("Wall", -10, 6, new Vector3 (1, 5, 10));
		game.car.GetComponent<Rigidbody> ().velocity = new Vector3 (-8, 0, 0);
		Scene.Play (1.5f);
		CarLife life = game.car.GetComponent<CarLife> ();
		// 475.9 then 0.2 brackets the fire threshold, pinning down what the two crashes took.
		life.SetDamage (475.9f);
		Assert.False (game.fire.activeSelf);
		life.SetDamage (0.2f);
		Assert.True (game.fire.activeSelf);
	}

	[Fact]
	public void AnExplosionKillsANearPedestrianOnceAndItsRagdollGoesLimp () {
		// The explosion copy lands 5 units from near and 10 from far.
		AIChar near = Pedestrian (0, -30), far = Pedestrian (15, -30);
		Object.Instantiate (game.car.GetComponent<CarLife> ().vzriv, new Vector3 (5, 0, -30), default);
		Scene.Play (0.1f);
		Assert.False (near.GetComponent<CharLife> ().enabled);
		Assert.False (near.enabled);
		Rigidbody hips = near.transform.GetChild (0).GetComponent<Rigidbody> ();
		CharacterJoint[] joints = near.GetComponentsInChildren<CharacterJoint> ();
		Assert.Equal (2, joints.Length);
		// j.connectedBody equals hips only because Instantiate repointed the copied joints at the
		// copied hips.
		Assert.All (joints, j => Assert.True (j.connectedBody == hips && !j.GetComponent<Rigidbody> ().isKinematic && j.GetComponent<Collider> ().enabled));
		Assert.Equal (50, far.GetComponent<CharLife> ().lifes, 3);
		Assert.True (far.enabled);
		Assert.Empty (far.GetComponentsInChildren<CharacterJoint> ());
	}

	[Fact]
	public void ABrokenHydrantBecomesAFountainThatThrowsBodiesUp () {
		Rigidbody car = game.car.GetComponent<Rigidbody> ();
		// The car's front at z 7 is 7.75 from the hydrant's back at z 14.75; at 2 a second it
		// reaches it in about 3.9 s, at exactly the 100000 limit, which does not break.
		car.position = new Vector3 (4, 0, 5);
		car.velocity = new Vector3 (0, 0, 2);
		Scene.Play (5);
		Assert.NotNull (game.hydrant.GetComponent<FixedJoint> ());
		// Moving the car back ends the overlap, so the next touch is a new contact; at 10 a second
		// it gives 500000 and breaks the joint.
		car.position = new Vector3 (4, 0, 5);
		car.velocity = new Vector3 (0, 0, 10);
		Scene.Play (1);
		Assert.Null (game.hydrant.GetComponent<FixedJoint> ());
		Assert.Single (Object.FindObjectsOfType<FontanForce> ());
		Assert.True (car.velocity.y > 1);
	}

	[Fact]
	public void DrivingIntoTheWaterShowsTheDeathScreen () {
		EnterCar ();
		// Full throttle is 20 units a second; the front at z 8 reaches the water's edge at z 30
		// after about 1.1 s.
		CrossPlatformInputManager.SetAxis ("Vertical", 1);
		Scene.Play (2);
		Assert.Equal (1, AdsManager.Instance.interstitials);
		Assert.True (game.deathText.enabled);
		Assert.Equal (Application.systemLanguage == SystemLanguage.Russian ? null : "You Are Dead", game.deathText.text);
		Assert.True (GameObject.Find ("RestartButtonDeath").GetComponent<Button> ().enabled);
		// Time.timeScale now scales every frame's deltaTime to 0.002 s.
		Assert.Equal (0.1f, Time.timeScale);
		Assert.True (CameraFollowCar.Inst.enabled && CameraFollowCar.Inst.fixet_to_target && CameraFollowCar.Inst.target == game.car.GetComponent<Rigidbody> ());
		Assert.Null (GameObject.Find ("UserPanel"));
	}

	[Fact]
	public void WaterKillsAWalkingCharacterOnceAndLeavesAParkedCar () {
		// The empty car runs into the water on its own after about 1.1 s, which is expected to
		// bring no death screen.
		game.car.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 20);
		// The player walks at 4 units a second toward the water's edge at z 30, about 4.75 units
		// ahead.
		game.player.transform.position = new Vector3 (-10, 0, 25);
		Input.touch = true;
		Scene.Play (2);
		Assert.False (game.deathText.enabled);
		CharLife life = game.player.GetComponent<CharLife> ();
		Assert.False (life.enabled);
		Assert.False (game.player.GetComponent<AlternativeUIController> ().enabled);
		float left = life.lifes;
		// Leaving and re-entering the water gives a fresh trigger contact; a disabled CharLife
		// returns at once, so lifes stays put.
		game.player.transform.position = new Vector3 (-10, 0, 0);
		Scene.Play (0.1f);
		game.player.transform.position = new Vector3 (-10, 0, 40);
		Scene.Play (0.1f);
		Assert.Equal (left, life.lifes);
	}

	[Fact]
	public void CalmMusicFadesInAndSetOrSpaceSwitchTracks () {
		// 10.2 s is 510 frames.
		Scene.Play (10.2f);
		game.mixer.GetFloat ("NoActionVolume", out float calm);
		game.mixer.GetFloat ("ActionVolume", out float action);
		Assert.True (calm >= 0 && action == -80);
		game.music.Set (1);
		Scene.Play (10.2f);
		game.mixer.GetFloat ("ActionVolume", out action);
		Assert.True (action >= 0);
		Scene.Play (10.2f);
		game.mixer.GetFloat ("NoActionVolume", out calm);
		Assert.True (calm <= -80);
		// keyDown lasts one frame only, since Scene.Frame clears it after Update.
		Input.keyDown = KeyCode.Space;
		Scene.Play (10.2f);
		game.mixer.GetFloat ("NoActionVolume", out calm);
		Assert.True (calm >= 0);
	}

	[Fact]
	public void SharedAndOwnTexturesScrollApartAndWrap () {
		Renderer r = game.arrow.GetComponent<Renderer> ();
		Scene.Play (0.5f);
		// 0.5 after 0.5 s is one unit a second.
		Assert.Equal (0.5f, r.sharedMaterial.mainTextureOffset.y, 3);
		// The own material is made on first read, starting from the shared offset, and is a
		// separate object.
		Assert.Equal (0.5f, r.material.mainTextureOffset.y, 3);
		Assert.NotSame (r.sharedMaterial, r.material);
		Scene.Play (0.6f);
		// 1.1 s of scrolling wraps to about 0.1.
		Assert.InRange (r.sharedMaterial.mainTextureOffset.y, 0, 0.1f);
	}

	[Fact]
	public void SteeringHintRocksWithin15DegreesAndHidesOnceSteeredBothWays () {
		EnterCar ();
		GameObject hint = GameObject.Find ("SteerHint");
		float up = 0, down = 360;
		// 100 frames, 2 s; eulerAngles folds angles into 0 to 360, so a swing to -15 reads as 345.
		for (int i = 0; i < 100; i++) {
			Scene.Frame ();
			float z = hint.transform.eulerAngles.z;
			if (z < 180) up = System.Math.Max (up, z);
			else down = System.Math.Min (down, z);
		}
		Assert.InRange (up, 14, 16.1f);
		Assert.InRange (down, 343.9f, 346);
		CrossPlatformInputManager.SetAxis ("Horizontal", 1);
		Scene.Play (0.1f);
		// Steering one way only keeps the hint showing.
		Assert.True (hint.activeSelf);
		CrossPlatformInputManager.SetAxis ("Horizontal", -1);
		Scene.Play (0.1f);
		Assert.False (hint.activeSelf);
	}

	[Fact]
	public void TickCountersCountAboutOncePerSecond () {
		Scene.Play (5);
		// Five seconds of play are expected to count 5 or 6 and 4 or 5 ticks.
		Assert.InRange (game.ticks.GetComponent<TestInvoke> ().numerator, 5, 6);
		Assert.InRange (game.ticks.GetComponent<TestMyRepit> ().numerator, 4, 5);
	}

	[Fact]
	public void GetNextCanReturnEveryMark () {
		Otmetka[] marks = Enumerable.Range (0, 3).Select (i => new GameObject ().AddComponent<Otmetka> ()).ToArray ();
		marks[0].list_otm = marks;
		// 200 draws are enough for all three marks to come up.
		Assert.Equal (3, Enumerable.Range (0, 200).Select (i => marks[0].GetNext ()).Distinct ().Count ());
	}
}
