/*
 * Trigger that ends play for a car with an enabled CarUserControl: it disables that control, shows
 * the death text and restart button, slows time to a tenth, aims CameraFollowCar closely at the
 * car and turns off CameraFollowChar and UserPanel. A root with an enabled CharLife gets 10000
 * damage.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterKill : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider c){
		if(c.transform.root.GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl> () && c.transform.root.GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl> ().enabled){
			// The interstitial is requested only if AdsManager.Instance exists.
			if (AdsManager.Instance != null) {
				AdsManager.Instance.ShowInterstitial();
			}		
			c.transform.root.GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl> ().enabled = false;
			// GameObject.Find needs active objects with these exact names; a missing one makes the
			// call throw.
			GameObject.Find("DeathText").GetComponent<Text>().enabled = true;
			GameObject.Find("RestartButtonDeath").GetComponent<Image>().enabled = true;
			GameObject.Find("RestartButtonDeath").GetComponent<Button>().enabled = true;
			// Non-Russian systems get English text; otherwise the text already set stays.
			if(Application.systemLanguage!=SystemLanguage.Russian) GameObject.Find ("DeathText").GetComponent<Text>().text = "You Are Dead";
			Time.timeScale=0.1f;
			CameraFollowCar.Inst.enabled=true;
			CameraFollowCar.Inst.SetTarget(c.transform.root.GetComponent<Rigidbody> ());
			// dist 5 puts the camera 5 back and 2 up; speed 10 makes it close in quickly.
			CameraFollowCar.Inst.dist=5;
			CameraFollowCar.Inst.camera_speed_kof=10;
			CameraFollowCar.Inst.fixet_to_target=true;
			CameraFollowChar.inst.enabled=false;
			GameObject.Find("UserPanel").SetActive(false);
		}
		if(c.transform.root.GetComponent<CharLife> () && c.transform.root.GetComponent<CharLife> ().enabled){
			c.transform.root.GetComponent<CharLife> ().SetDamage(10000);
		}
	}
}
