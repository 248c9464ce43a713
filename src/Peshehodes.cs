/*
 * Spawns pedestrian prefabs at child marker points around the main camera and removes them once
 * they are too far away. Every 1.3 seconds it places at most one new character while fewer than 10
 * exist, then prunes the list of destroyed or distant ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class Peshehod_mark : MonoBehaviour {
  

}

public class Peshehodes : MonoBehaviour {

  public Transform[] chars_prefs;
  
  Transform[] marks;

  List<Transform> chars;

  Transform target;

  float t1;

  int limit = 10;

  float dist = 40f;

  float intr = 1.3f;

  void Start() {
    t1 = intr * Random.value;

    chars = new List<Transform>();
    target = Camera.main.transform;
    marks = new Transform[transform.childCount];
    for (int i = 0; i < transform.childCount; i++) {
      marks[i] = transform.GetChild(i);
      // Only the renderer is removed, so the marks stay as invisible spawn points.
      Destroy(marks[i].GetComponent<Renderer>());
    }
  }

  void Update() {
    t1 += Time.deltaTime;
    if (t1 < intr) {
      return;
    }
    t1 = 0;

    if (chars.Count < limit) {
      foreach (Transform m in marks) {
        // Only marks between 20 and 40 units from the camera qualify, so a new character is never
        // already past the 40 unit despawn distance.
        if (Vector3.Distance(m.position, target.position) < dist && Vector3.Distance(m.position, target.position) > dist / 2f) {
          bool spawn_blocked = false;
          foreach (Collider h in Physics.OverlapSphere(m.position, 3f)) {
            if (h.transform.root.GetComponent<Rigidbody>()) {
              spawn_blocked = true;
            }
          }
          RaycastHit hit;
          if (!spawn_blocked) {
            if (Physics.Raycast(m.position, Vector3.down, out hit, 3)) {
              chars.Add(
              Instantiate(
                chars_prefs[Random.Range(0,chars_prefs.Length)],
                hit.point,
                m.rotation
              ));
              // Returning here skips the cleanup loop on a tick that spawns.
              return;
            }
          }
        }
      }
    }

    for(int i = 0; i < chars.Count; i ++) {
      if (chars[i] == null) {
        chars.RemoveAt(i);
        // Stepping i back after RemoveAt keeps the element that slid into slot i from being
        // skipped.
        i--;
      } else if (Vector3.Distance(chars[i].position, target.position) > dist) {
        if (chars[i] != null) {
          Destroy(chars[i].gameObject);
        }
        chars.RemoveAt(i);
        i--;
      }
    }
  }
}
