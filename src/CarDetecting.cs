/*
 * Each physics step, shows the scene's CarEnterBtn and points it at the first car found within 2
 * units whose CarAIControl is disabled, and hides the button when no such car is near.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

public class CarDetecting : MonoBehaviour {

  CarEnterBtn carBtn;

  void Start() {
    carBtn = FindObjectOfType<CarEnterBtn>();
  }

  void FixedUpdate() {
    Collider[] hit_col = Physics.OverlapSphere(transform.position, 2f);

    foreach(Collider h in hit_col) {
      if (h.transform.root.GetComponent<CarAIControl>()) {
        if (h.transform.root.GetComponent<CarAIControl>().enabled == false) {
          carBtn.transform.gameObject.SetActive(true);
          carBtn.SetTarget(h.transform.root);
          return;
        }
      } 
    }

      carBtn.transform.gameObject.SetActive(false);
  }
}
