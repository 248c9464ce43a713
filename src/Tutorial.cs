/*
 * Rocks the object about Z within about 15 degrees each side at 50 degrees per second, and hides
 * it once the horizontal axis has passed 0.3 both right and left.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Tutorial : MonoBehaviour {

	private bool turnLeft = false;
	private bool turnRight = false;
	private float rotDir = 1;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(0,0,50*rotDir*Time.deltaTime);
		
		// eulerAngles.z runs 0 to 360, so a tilt of -15 reads as 345; splitting at 180 separates
		// the sides.
		if(transform.eulerAngles.z>15 && transform.eulerAngles.z<180) rotDir=-1;
		if(transform.eulerAngles.z<345 && transform.eulerAngles.z>180) rotDir=1;

		if (CrossPlatformInputManager.GetAxis("Horizontal") > 0.3f) turnRight = true;
		if (CrossPlatformInputManager.GetAxis("Horizontal") < -0.3f) turnLeft = true;
	
		if (turnLeft && turnRight) gameObject.SetActive(false);
	}

}
