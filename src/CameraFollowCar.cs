/*
 * Smoothly follows a Rigidbody target. Each physics step it eases a tracked position and velocity
 * toward the target's, takes a horizontal heading from that velocity, and places the camera behind
 * and above along it. Inst holds the last awakened instance, so other scripts can retarget it
 * through SetTarget.
 */
using UnityEngine;
using System;

public class CameraFollowCar : MonoBehaviour {
	public Rigidbody target;

	Vector3 v_norm;
	Vector3 def_p;
	Vector3 look_pos = Vector3.zero;
	Vector3 look_vel = Vector3.zero;
	public float camera_speed_kof = 2;
	public float dist = 8;
	public bool fixet_to_target;

	void screenShoote (){
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			// In the Windows editor, saves a randomly numbered screenshot and schedules itself
			// again 5 seconds later.
			Application.CaptureScreenshot (Application.persistentDataPath + "/screen" + UnityEngine.Random.Range (0, 11111).ToString () + ".png");
			Invoke ("screenShoote", 5);
		}
	}
	public static CameraFollowCar Inst;
	void Awake(){
		Inst = this;
	}
	// Use this for initialization
	void Start () {	
		RenderSettings.fog = true;
		v_norm = Vector3.forward;
		if (target) {
			v_norm = target.transform.forward;
			look_pos = target.transform.position;
		}
	}
	public void SetTarget(Rigidbody t){
		target = t;
		v_norm = target.transform.forward;
		look_pos = target.transform.position;
	}
	void FixedUpdate () {
		if (!target)
			return;
		
		// Exponential smoothing: each step closes camera_speed_kof times the step length of the
		// gap, e.g. 2 × 0.02 s closes 4%.
		look_vel += (target.velocity - look_vel)*camera_speed_kof*Time.deltaTime;
		look_pos += (target.transform.position - look_pos)*camera_speed_kof*Time.deltaTime;

		// The heading follows the smoothed velocity only when it is faster than 0.1 and has a
		// horizontal part; otherwise it turns 5 degrees per second about Y, so a stopped target
		// gets a slow orbit.
		if (look_vel.magnitude > 0.1f && (look_vel.x != 0 || look_vel.z != 0)) {
			v_norm = new Vector3 (look_vel.normalized.x, 0, look_vel.normalized.z).normalized;
		} else {
			v_norm = Quaternion.Euler (0, 5 * Time.deltaTime, 0) * v_norm;
		}

		// With dist 8 the camera sits 8 units back and 3.2 up, shifted ahead by the lead term
		// look_vel/camera_speed_kof.
		transform.position = look_pos + look_vel/camera_speed_kof - v_norm * dist + Vector3.up * dist/2.5f;
		transform.LookAt(look_pos + look_vel);
		// Overrides the smoothed look-at with the exact target position.
		if(fixet_to_target) transform.LookAt(target.transform.position);
	}
}
