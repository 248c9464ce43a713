/*
 * Crossfades two exposed mixer volumes by cur_temp. Below 0.2, NoActionVolume first rises to 0 dB
 * and only then ActionVolume falls to -80; otherwise the roles swap. Both start at -80 and move 8
 * dB per second, so a full switch takes about 20 seconds.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicGenerator : MonoBehaviour {
	public AudioMixerGroup action;
	public AudioMixerGroup no_action;
	float cur_temp = 0;
	float speed_change = 0.1f;

	// Use this for initialization
	void Start () {
		// Both parameters are set through action's mixer.
		action.audioMixer.SetFloat("ActionVolume",-80);
		action.audioMixer.SetFloat("NoActionVolume",-80);
	}

	// Update is called once per frame
	void Update () {
		float a;
		float b;
		if (cur_temp < 0.2f) {
			action.audioMixer.GetFloat ("ActionVolume", out a);
			action.audioMixer.GetFloat ("NoActionVolume", out b);
			// Steps are not clamped, so a value may stop slightly above 0 or below -80.
			if (b < 0) action.audioMixer.SetFloat ("NoActionVolume", b + 80 * Time.deltaTime * speed_change);
			else
			if (a > -80) action.audioMixer.SetFloat ("ActionVolume", a - 80 * Time.deltaTime * speed_change);
		} else {
			action.audioMixer.GetFloat ("NoActionVolume", out a);
			action.audioMixer.GetFloat ("ActionVolume", out b);
			if (b < 0) action.audioMixer.SetFloat ("ActionVolume", b + 80 * Time.deltaTime*speed_change);
			else
			if (a > -80) action.audioMixer.SetFloat ("NoActionVolume", a - 80 * Time.deltaTime*speed_change);
		}

		// Any nonzero value given through Set becomes 0 on Space, not 1.
		if (Input.GetKeyDown (KeyCode.Space)) {
			// Space toggles between calm and action; Set chooses one.
			if (cur_temp == 0) cur_temp = 1;
				else cur_temp = 0;
		}
	}
	
	public void Set(float temp){
		cur_temp = temp;
	}
}
