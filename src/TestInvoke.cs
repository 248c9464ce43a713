using UnityEngine;

public class TestInvoke : MonoBehaviour {
	public int numerator;
	// Use this for initialization
	void Start () {
		// Tick runs immediately, then once a second.
		InvokeRepeating("Tick",0,1);
	}
	void Tick(){
		numerator++;
	}
}
