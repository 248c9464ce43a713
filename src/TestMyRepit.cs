using UnityEngine;

public class TestMyRepit : MonoBehaviour {
	
	float t1;
	public int numerator;
	private float intr=1f;	
	// Use this for initialization
	void Start () {
				
	}
	
	// Update is called once per frame
	void Update () {
		t1+=Time.deltaTime;
		// Resetting to 0 instead of subtracting the interval drops the overshoot, so ticks drift
		// slightly later than once a second.
		if(t1<intr) return;
		t1=0;
		Tick();

	}

	void Tick(){
		numerator++;
	}
}
