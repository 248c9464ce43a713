/*
 * Switches the player between walking and driving, with the enabled state of CameraFollowCar.Inst
 * serving as the in-car flag. SetTarget, called by CarDetecting, must supply the car before
 * OnClick, which swaps the camera scripts, CarUserControl and the two controller objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarEnterBtn : MonoBehaviour {

  public GameObject carController;

  public GameObject charController;

  Transform target;

  public static CarEnterBtn inst;

  void Start() {
    inst = this;
    // Play begins in walking mode, with only the character controls shown.
    carController.SetActive(false);
    charController.SetActive(true);
  }
  
  public void OnClick() {
    if (CameraFollowCar.Inst.enabled) {
      CameraFollowCar.Inst.enabled = false;

      CameraFollowCar.Inst.GetComponent<CameraFollowChar>().enabled = true;

      target.GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl>().enabled = false;
      CameraFollowCar.Inst.GetComponent<CameraFollowChar>().target.gameObject.SetActive(true);
      // On leaving, the character reappears 2 units to the car's right.
      CameraFollowCar.Inst.GetComponent<CameraFollowChar>().target.position = target.position + target.right * 2f;

      carController.SetActive(false);
      charController.SetActive(true);

    } else {
      CameraFollowCar.Inst.enabled = true;
      // The camera follows the car's Rigidbody, so the car needs one.
      CameraFollowCar.Inst.SetTarget(target.GetComponent<Rigidbody>());
      CameraFollowCar.Inst.GetComponent<CameraFollowChar>().enabled = false;
      CameraFollowCar.Inst.GetComponent<CameraFollowChar>().target.gameObject.SetActive(false);
      target.GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl>().enabled = true;
      target.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>().Move(0, -1, 0, 0);
      target.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>().Move(0, 1, 0, 0);

      charController.SetActive(false);
      carController.SetActive(true);

    }
  }
  
  public void SetTarget(Transform t) {
    target = t;
  }

}
