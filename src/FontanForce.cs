/*
 * Snaps down onto ground within 1 unit at start, then each physics step pushes upward the root
 * Rigidbody of anything up to 2 units above.
 */
using UnityEngine;

public class FontanForce : MonoBehaviour {

	// Use this for initialization
	void Start () {
		RaycastHit hit;
		if (Physics.Raycast (transform.position, Vector3.down, out hit, 1)) {
			transform.position = hit.point;
		}
	}
	
	void FixedUpdate () {
		RaycastHit hit;
		if (Physics.Raycast (transform.position, Vector3.up, out hit, 2)) {
			if (hit.collider.transform.root.GetComponent<Rigidbody> ()) {
				// An impulse of 1000 every fixed step, so a body kept in range keeps being lifted.
				hit.collider.transform.root.GetComponent<Rigidbody> ().AddForceAtPosition (Vector3.up * 1000, hit.point, ForceMode.Impulse);
			}
		}
	}
}
