/*
 * Scrolls this renderer's texture offset upward one unit per second, wrapping to 0 once past 1.
 */
using UnityEngine;

public class MoveYhisMaterial : MonoBehaviour {	
	Material arrow;
	// Use this for initialization
	void Start () {
		// Renderer.material gives this renderer its own copy, so others using the same asset are
		// unaffected.
		arrow = GetComponent<Renderer>().material;
		arrow.mainTextureOffset = new Vector2 (0, 0);
	}
	
	void FixedUpdate () {
		if(arrow.mainTextureOffset.y>1) arrow.mainTextureOffset = new Vector2 (0,0);
		else arrow.mainTextureOffset = new Vector2 (0,arrow.mainTextureOffset.y + Time.fixedDeltaTime);
	}
}
