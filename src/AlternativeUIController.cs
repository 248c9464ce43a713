using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.ThirdPerson;	

public class AlternativeUIController : MonoBehaviour
{	
	private ThirdPersonCharacter m_Character;

	private Transform m_Cam;
	private Vector3 m_CamForward;
	private Vector3 m_Move;
	private bool m_Jump;
	
	private void Start()
	{
		if (Camera.main != null)
		{
			m_Cam = Camera.main.transform;
		}
		else
		{
			Debug.LogWarning(
				"Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
			// we use world-relative controls in this case
		}
		
		m_Character = GetComponent<ThirdPersonCharacter>();
	}
	
	private void FixedUpdate()
	{
		// read inputs

		float v = 0f;
		// Holding the left mouse button (or touch) walks forward at full speed; there is no
		// partial throttle.
		if (Input.GetMouseButton(0)) v = 1f;
		float h = 0f;
		// Device tilt below 0.3 in either direction is ignored as a dead zone, so a phone held
		// roughly level does not drift sideways.
		if (Mathf.Abs(Input.acceleration.x) > 0.3f) h = Input.acceleration.x;

		// calculate move direction to pass to character
		if (m_Cam != null)
		{
			// calculate camera relative direction to move:
			m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
			// Forward is flattened to the ground plane before normalizing, so a tilted camera
			// never pushes the character up or down.
			m_Move = v * m_CamForward + h * m_Cam.right;
		}
		else
		{
			// we use world-relative directions in the case of no main camera
			m_Move = v * Vector3.forward + h * Vector3.right;
		}

		// pass all parameters to the character control script
		m_Character.Move(m_Move, false, false);
	}
}
