using UnityEngine;

public class Gidrant : MonoBehaviour {
	public Transform fontan;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The hydrant turns into a fountain once its joint breaks; removing this script ensures it
		// spawns only once.
		if (GetComponent<FixedJoint> () == null) {
			Instantiate (fontan, transform.position,fontan.rotation);
			Destroy (this);
		}
	}
}
