// The start: builds one scene from the game's scripts, with field values set as a Unity scene
// would, then plays it from device input read from standard input, one word a line.
using System;
using System.Globalization;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Effects;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Builds every object of the scene in its constructor and keeps in fields those that Main's
/// commands, Status and the tests reach; Scene is static, so only the latest Example has live
/// objects.
/// </summary>
public class Example {
	public GameObject player, car, fire, button, hydrant, pedestrian, arrow, ticks;
	public Text deathText;
	public MusicGenerator music;
	/// <summary>
	/// Both music groups point at this one mixer; until something calls SetFloat its named values
	/// are absent, and Status prints 0 for them.
	/// </summary>
	public AudioMixer mixer = new AudioMixer ();

	public Example () {
		// Drops objects, pending Invokes and Destroys, contacts, time, time scale, touch, tilt and
		// axes left by an earlier scene, so each build starts at time 0.
		Scene.Clear ();
		// The 1-unit-thick ground is centred 0.5 below its origin, so its top face lies at y 0,
		// where the other objects stand.
		Box (At ("Terrain", 0, 0, 0), -0.5f, new Vector3 (200, 1, 200));

		player = At ("Player", 0, 0, 0);
		Rigidbody playerBody = Body (player, 70);
		Box (player, 1, new Vector3 (0.5f, 2, 0.5f));
		player.AddComponent<ThirdPersonCharacter> ();
		player.AddComponent<AlternativeUIController> ();
		player.AddComponent<CarDetecting> ();
		player.AddComponent<CharLife> ();
		GameObject cam = At ("Main Camera", 0, 3, -3);
		cam.AddComponent<Camera> ();
		cam.AddComponent<CameraFollowChar> ().target = playerBody;
		cam.AddComponent<CameraFollowCar> ().enabled = false;

		car = At ("Car", 0, 0, 6);
		Body (car, 1000);
		Box (car, 0.75f, new Vector3 (2, 1.5f, 4));
		car.AddComponent<CarController> ();
		car.AddComponent<CarUserControl> ().enabled = false;
		car.AddComponent<CarAIControl> ().enabled = false;
		// A child of the car: setting the car's position shifts each child by the same amount, so
		// the fire travels with it.
		fire = At ("Fire", 0, 1, 6, car.transform);
		fire.AddComponent<ParticleSystemMultiplier> ();
		CarLife life = car.AddComponent<CarLife> ();
		// With prefab set, Explosion, Sparks, Fountain and Pedestrian stay inactive and unseen by
		// scene queries; only the copies Instantiate makes take part.
		life.vzriv = At ("Explosion", 0, 0, 0, null, true).transform;
		life.vzriv.gameObject.AddComponent<ExplosionDamage> ();
		life.sparks = At ("Sparks", 0, 0, 0, null, true).transform;

		GameObject userPanel = At ("UserPanel", 0, 0, 0);
		button = At ("EnterButton", 0, 0, 0, userPanel.transform);
		button.AddComponent<Button> ();
		CarEnterBtn enter = button.AddComponent<CarEnterBtn> ();
		enter.charController = At ("CharPanel", 0, 0, 0, userPanel.transform);
		enter.carController = At ("CarPanel", 0, 0, 0, userPanel.transform);
		At ("SteerHint", 0, 0, 0, enter.carController.transform).AddComponent<Tutorial> ();

		GameObject water = At ("Water", 0, 0, 40);
		// A trigger with no body: contacts are only reported when one root of the pair has a
		// Rigidbody, so the water reacts to the player, car and pedestrians but not to the
		// terrain.
		Box (water, 0, new Vector3 (40, 2, 20)).isTrigger = true;
		water.AddComponent<WaterKill> ();
		deathText = At ("DeathText", 0, 0, 0).AddComponent<Text> ();
		deathText.enabled = false;
		GameObject restart = At ("RestartButtonDeath", 0, 0, 0);
		restart.AddComponent<Image> ().enabled = false;
		restart.AddComponent<Button> ().enabled = false;
		At ("Ads", 0, 0, 0).AddComponent<AdsManager> ();

		hydrant = At ("Hydrant", 4, 0, 15);
		Body (hydrant, 100);
		Box (hydrant, 0.5f, new Vector3 (0.5f, 1, 0.5f));
		// A contact breaks this joint when the other body's relative speed times its mass, over
		// 0.02 s, exceeds 100000: for the 1000 kg car, 2 units a second gives exactly 100000 and
		// holds, 10 gives 500000 and breaks.
		hydrant.AddComponent<FixedJoint> ().breakForce = 100000;
		GameObject fontan = At ("Fountain", 0, 0, 0, null, true);
		fontan.AddComponent<FontanForce> ();
		hydrant.AddComponent<Gidrant> ().fontan = fontan.transform;

		pedestrian = At ("Pedestrian", 0, 0, 0, null, true);
		Body (pedestrian, 70);
		Box (pedestrian, 1, new Vector3 (0.5f, 2, 0.5f));
		pedestrian.AddComponent<ThirdPersonCharacter> ();
		pedestrian.AddComponent<AIChar> ();
		pedestrian.AddComponent<CharLife> ();
		GameObject ragdoll = At ("Ragdoll", 0, 1, 0, pedestrian.transform);
		Rigidbody hips = Body (ragdoll, 30);
		Box (ragdoll, 0, new Vector3 (0.5f, 1, 0.5f));
		ragdoll.AddComponent<RagdollEnabler> ();
		foreach (string limb in new[] { "Arm", "Leg" }) {
			GameObject l = At (limb, 0, 1, 0, ragdoll.transform);
			Body (l, 5);
			Box (l, 0, new Vector3 (0.2f, 0.8f, 0.2f));
			// Each limb hangs from the hips, and Instantiate repoints these joints at the copied
			// hips.
			l.AddComponent<CharacterJoint> ().connectedBody = hips;
		}
		Peshehodes spawner = At ("Peshehodes", 0, 0, 0).AddComponent<Peshehodes> ();
		spawner.chars_prefs = new[] { pedestrian.transform };
		foreach (int x in new[] { -25, 25 })
			foreach (int z in new[] { 5, 25 })
				At ("Mark", x, 1, z, spawner.transform);

		music = At ("Music", 0, 0, 0).AddComponent<MusicGenerator> ();
		music.action = new AudioMixerGroup { audioMixer = mixer };
		music.no_action = new AudioMixerGroup { audioMixer = mixer };

		arrow = At ("Arrow", 0, 3, 6);
		arrow.AddComponent<Renderer> ().sharedMaterial = new Material ();
		arrow.AddComponent<MoveYhisMaterial> ();
		// The road gets the very Material object the arrow holds as shared, so changes through
		// either are seen by both.
		At ("Road", 0, 0, 0).AddComponent<MaterialMove> ().arrow = arrow.GetComponent<Renderer> ().sharedMaterial;
		ticks = At ("Ticks", 0, 0, 0);
		ticks.AddComponent<TestInvoke> ();
		ticks.AddComponent<TestMyRepit> ();
	}

	/// <summary>
	/// A parent only links the transforms; the position given is still in world space, since
	/// Transform keeps world positions.
	/// </summary>
	static GameObject At (string name, float x, float y, float z, Transform parent = null, bool prefab = false) {
		var g = new GameObject (name, parent, prefab);
		g.transform.position = new Vector3 (x, y, z);
		return g;
	}

	static Rigidbody Body (GameObject g, float mass) {
		Rigidbody rb = g.AddComponent<Rigidbody> ();
		rb.mass = mass;
		return rb;
	}

	static Collider Box (GameObject g, float centerY, Vector3 size) {
		Collider c = g.AddComponent<Collider> ();
		c.center = new Vector3 (0, centerY, 0);
		c.size = size;
		return c;
	}

	// As the enter button's click would: only while it shows.
	public void Click () {
		if (button.activeInHierarchy) CarEnterBtn.inst.OnClick ();
	}

	// As a scene's UI event would: the pedestrian nearest the player starts to fight.
	public void Fight () {
		// FindObjectsOfType sees only active objects, so the pedestrian prefab is never picked;
		// with none active, FirstOrDefault gives null and ?. skips the call.
		Object.FindObjectsOfType<AIChar> ().OrderBy (a => Vector3.Distance (a.transform.position, player.transform.position)).FirstOrDefault ()?.FigthingOn ();
	}

	public string Status () {
		mixer.GetFloat ("NoActionVolume", out float calm);
		mixer.GetFloat ("ActionVolume", out float action);
		// A destroyed car tests false through Object's bool operator, which gives "car gone".
		string where = player.activeInHierarchy ? "player " + player.transform.position : car ? "car " + car.transform.position : "car gone";
		// Invariant formatting keeps a decimal point whatever the current culture.
		return FormattableString.Invariant ($"t={Time.time:F1} {where} camera={(CameraFollowCar.Inst.enabled ? "car" : "char")} button={(button.activeInHierarchy ? "on" : "off")} death={(deathText.enabled ? deathText.text : "off")} fire={(fire && fire.activeSelf ? "on" : "off")} pedestrians={Object.FindObjectsOfType<AIChar> ().Length} calm={calm:F0}dB action={action:F0}dB");
	}

	public static void Main () {
		var game = new Example ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			// x is the second word read with the invariant culture, 0 when missing; a word that is
			// no number throws and ends the loop.
			float x = w.Length > 1 ? float.Parse (w[1], CultureInfo.InvariantCulture) : 0;
			switch (w.FirstOrDefault ()) {
			case "hold": Input.touch = true; break;
			case "release": Input.touch = false; break;
			case "tilt": Input.acceleration = new Vector3 (x, 0, 0); break;
			case "steer": CrossPlatformInputManager.SetAxis ("Horizontal", x); break;
			case "gas": CrossPlatformInputManager.SetAxis ("Vertical", x); break;
			// Scene.Frame clears keyDown after Update, so a space press lasts one frame, while
			// touch, tilt and the axes hold until changed.
			case "space": Input.keyDown = KeyCode.Space; break;
			case "click": game.Click (); break;
			case "fight": game.Fight (); break;
			case "wait":
				// Plays seconds / 0.02 frames, rounded: "wait 1" plays 50 frames, then prints one
				// status line.
				Scene.Play (x);
				Console.WriteLine (game.Status ());
				break;
			// A blank line splits into no words, so FirstOrDefault gives null and the line is
			// ignored.
			case null: break;
			default: Console.WriteLine ("unknown input: " + line); break;
			}
		}
	}
}
