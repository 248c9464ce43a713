// Stand-in for Unity's Standard Assets that the game uses: the third person character, the car
// controller and its user and AI controls, cross-platform input and the particle multiplier. They
// move bodies plainly; no animation or wheel physics runs here.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson {
	public class ThirdPersonCharacter : MonoBehaviour {
		public float speed = 4;
		// The attack that the animation would play.
		public int attack;

		public void Move (Vector3 move, bool crouch, bool jump) {
			transform.position += move * speed * Time.deltaTime;
		}

		public void Attake (int a) {
			attack = a;
		}
	}
}

namespace UnityStandardAssets.Vehicles.Car {
	public class CarController : MonoBehaviour {
		public float topSpeed = 20;
		public float turnSpeed = 60;

		public void Move (float steering, float accel, float footbrake, float handbrake) {
			transform.Rotate (0, steering * turnSpeed * Time.deltaTime, 0);
			GetComponent<Rigidbody> ().velocity = transform.forward * accel * topSpeed;
		}
	}

	public class CarUserControl : MonoBehaviour {
		void FixedUpdate () {
			float v = CrossPlatformInput.CrossPlatformInputManager.GetAxis ("Vertical");
			GetComponent<CarController> ().Move (CrossPlatformInput.CrossPlatformInputManager.GetAxis ("Horizontal"), v, v, 0);
		}
	}

	public class CarAIControl : MonoBehaviour { }
}

namespace UnityStandardAssets.CrossPlatformInput {
	// The device sets the axes; the scripts read them.
	public static class CrossPlatformInputManager {
		internal static Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static float GetAxis (string name) => axes.GetValueOrDefault (name);
		public static void SetAxis (string name, float value) => axes[name] = value;
	}
}

namespace UnityStandardAssets.Effects {
	public class ParticleSystemMultiplier : MonoBehaviour { }
}
