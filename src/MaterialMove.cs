/*
 * Scrolls a material's texture offset upward one unit per second, wrapping to 0 once past 1.
 */
using UnityEngine;

public class MaterialMove : MonoBehaviour {
	/// <summary>
	/// Every renderer sharing this material scrolls together.
	/// </summary>
	public Material arrow;
	// Use this for initialization
	void Start () {
		arrow.mainTextureOffset = new Vector2 (0, 0);
	}
	
	void FixedUpdate () {
		if(arrow.mainTextureOffset.y>1) arrow.mainTextureOffset = new Vector2 (0,0);
		else arrow.mainTextureOffset = new Vector2 (0,arrow.mainTextureOffset.y + Time.fixedDeltaTime);
	}
}
