using UnityEngine;

public class CharLife : MonoBehaviour {
	public float lifes = 100;

	public void SetDamage(float v){
		if (!enabled)
			return;
		lifes -= v;
		// At zero the character dies once: it stops walking, and a ragdoll, where it has one, goes
		// limp.
		if (lifes <= 0) {
			enabled = false;
			if (GetComponent<AIChar> ()) GetComponent<AIChar> ().enabled = false;
			if (GetComponent<AlternativeUIController> ()) GetComponent<AlternativeUIController> ().enabled = false;
			if (GetComponentInChildren<RagdollEnabler> ()) GetComponentInChildren<RagdollEnabler> ().ActivateRagdoll ();
		}
	}
}
