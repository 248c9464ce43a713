/*
 * Tracks a car's health. Collisions and SetDamage subtract from lifes, and at zero or below the
 * child fire turns on and a 10-second countdown starts. Once under a second remains and
 * CarUserControl is enabled, CarEnterBtn.inst.OnClick is called; at zero vzriv spawns for a second
 * and the car is destroyed.
 */
using UnityEngine;

public class CarLife : MonoBehaviour {
	public Transform vzriv;
	public Transform sparks;
	bool pozhar;
	Transform fire;
	float lifes = 500;
	float destroy_time = 10;
	// Use this for initialization
	void Start () {
		// Fire is the first child with a ParticleSystemMultiplier; with none, reading transform
		// throws.
		fire = GetComponentInChildren<UnityStandardAssets.Effects.ParticleSystemMultiplier> ().transform;
		fire.gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (pozhar) {
			destroy_time -=Time.deltaTime;
			if (destroy_time < 1) {
				if (GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl>().enabled) {
					CarEnterBtn.inst.OnClick ();
				}
			}
			if (destroy_time < 0) {
				Transform o = Instantiate (vzriv, transform.position, transform.rotation);
				Destroy (o.gameObject, 1);
				pozhar = false;
				Destroy (gameObject);
			}
		}
	
	}
	void OnCollisionEnter(Collision c){
		// The break means only the first contact point is used.
		foreach (ContactPoint cp in c.contacts) {
			float damage = 0;
			if (cp.otherCollider.GetComponent<Rigidbody> ()) {
				// Relative speed times the other body's mass / 1000, e.g. 20 m/s against 1500 kg
				// gives 30.
				damage = (cp.otherCollider.GetComponent<Rigidbody> ().velocity - GetComponent<Rigidbody> ().velocity).magnitude * cp.otherCollider.GetComponent<Rigidbody> ().mass / 1000;
			} else {
				// Against a body without a Rigidbody, own speed halved: 20 m/s gives 10.
				damage = GetComponent<Rigidbody> ().velocity.magnitude/2;
			}
			SetDamage (damage);
			if (damage > 5) {
				Destroy (Instantiate (sparks, cp.point, sparks.rotation).gameObject, 0.5f);
			}
			break;
		}
	}

	public void SetDamage(float v){
		lifes -= v;
		// Calls after lifes reaches zero set pozhar again but do not reset destroy_time.
		if (lifes <= 0) {
			pozhar = true;
			fire.gameObject.SetActive (true);
		}
	}
}
