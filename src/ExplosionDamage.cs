using System.Collections.Generic;
using UnityEngine;

public class ExplosionDamage : MonoBehaviour {
	// Use this for initialization
	void Awake () {
		// Runs once when spawned, damaging everything within 10 units.
		Collider[] cols = Physics.OverlapSphere (transform.position, 10);
		HashSet<Transform> hit = new HashSet<Transform> ();
		foreach (Collider col in cols) {
			// A root with several colliders, such as a body and wheels, is damaged once.
			if (!hit.Add (col.transform.root))
				continue;
			if (col.transform.root.GetComponent<CarLife> ()) {
				// Damage falls with distance: 2000 at 1 unit, 200 at 10; a collider at the exact
				// centre gives a zero divisor.
				col.transform.root.GetComponent<CarLife> ().SetDamage (2000 / Vector3.Distance (col.transform.position, transform.position));
			}
			if (col.transform.root.GetComponent<CharLife> ()) {
				col.transform.root.GetComponent<CharLife> ().SetDamage (500 / Vector3.Distance (col.transform.position, transform.position));
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
