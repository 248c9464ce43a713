/*
 * Drives a ThirdPersonCharacter unit that either wanders over terrain or, in fighting mode, chases
 * and attacks the nearest object carrying CharLife and a Rigidbody. Update steers toward
 * target_pos every frame, then runs its decisions only once per interval seconds. Vector3.zero in
 * target_pos means no destination, and the character stands still. Fighting mode comes from
 * FigthingOn, either called from outside or by a calm unit that finds a fighting AIChar within 50
 * units, so fighting spreads from unit to unit.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class AIChar : MonoBehaviour {

  public ThirdPersonCharacter character { get; private set; }

  float t1;

  float interval = 1f;

  float speed = 0.3f;

  Vector3 target_pos;

  bool fighting_mode_ai;

  public bool Fighting_mode_ai { get { return fighting_mode_ai; } }

  Transform target_for_attake;

  float new_target_dist = 25f;

  void Start() {
    speed = 0.3f;
    character = GetComponent<ThirdPersonCharacter>();
    target_pos = Vector3.zero;
    // Starting t1 at a random fraction of interval spreads the decision ticks of units created
    // together over different frames.
    t1 = interval * Random.value;
  }

  public void FigthingOn() {
    fighting_mode_ai = true;
    t1 = interval * Random.value;
    speed = 1f;
  }

  public void SetTarget(Transform t) {
    target_pos = t.position;
  }
  
  public void SetTarget(Vector3 t) {
    target_pos = t;
  }

  void Update() {

    if (fighting_mode_ai) {
      if (target_for_attake == null) {
        target_pos = Vector3.zero;
      } else {
        target_pos = target_for_attake.position;
      }
      // A target that has lost its Rigidbody is dropped here, so the next decision tick searches
      // for a new one.
      if (target_for_attake != null) {
        if (target_for_attake.GetComponent<Rigidbody>() == null) {
          target_for_attake = null;
        }
      }
    }

    if (target_pos != Vector3.zero) {
      Vector3 dir = target_pos - transform.position;
      dir.y = 0;
      // Within 1.5 units the step is cut to a quarter, e.g. fighting speed 1 becomes 0.25; this
      // matches the 1.5 unit attack range below.
      if (dir.magnitude < 1.5f) {
        character.Move(dir.normalized * speed / 4f, false, false);
      } else {
        character.Move(dir.normalized * speed, false, false);
      }
    } else {
      character.Move(Vector3.zero, false, false);
    }

    t1 += Time.deltaTime;
    if (t1 < interval) {
      return;
    }
    t1 = 0;

    if (fighting_mode_ai) { // режим боя на стороне юнита
      if (Vector3.Distance(target_pos,transform.position) < 1.5f && target_for_attake != null && target_for_attake.GetComponent<Rigidbody>() != null ) {
        character.Attake(1);
      } else {
        character.Attake(0);
      }
      if (target_for_attake == null) {
        // Picks the nearest root within 100 units that has CharLife and a Rigidbody, other than this
        // object.
        Collider[] hit_col = Physics.OverlapSphere(transform.position, 100f);
        foreach (Collider h in hit_col) {
          if (h.transform.root.GetInstanceID() != transform.GetInstanceID()) {
            if (h.transform.root.GetComponent<CharLife>() && h.transform.root.GetComponent<Rigidbody>()) {
              if (target_for_attake == null) {
                target_for_attake = h.transform.root;
              } else {
                if (Vector3.Distance(target_for_attake.position, transform.position) > Vector3.Distance(h.transform.root.position, transform.position)) {
                  target_for_attake = h.transform.root;
                }
              }
            }
          }
        }
      }
    } else {
      Collider[] hit_col = Physics.OverlapSphere(transform.position, 50f);
      foreach (Collider h in hit_col) {
        if (h.transform.root.GetInstanceID() != transform.GetInstanceID()) {
          if (h.transform.root.GetComponent<AIChar>()) {
            if (h.transform.root.GetComponent<AIChar>().Fighting_mode_ai) {
              FigthingOn();
            }
          }
        }
      }


      // Coming within 1 unit of a roaming destination clears it, so a new waypoint is picked in
      // the same tick.
      if ((target_pos - transform.position).magnitude < 1f) {
        target_pos = Vector3.zero;
      }

      if (target_pos == Vector3.zero) {
        // Tries straight ahead at 25 units first, then up to ten random flat directions at 5 to 25
        // units; if all fail, target_pos stays zero and the unit waits for the next tick.
        target_pos = GetWayPoint(transform.forward, new_target_dist);
        int i = 0;
        while (target_pos == Vector3.zero) {
          if (i >= 10) {
            break;
          }
          i++;
          target_pos = GetWayPoint(new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)).normalized, new_target_dist * Random.Range(0.2f, 1f));
        }
      }
    }
  }

  Vector3 GetWayPoint(Vector3 dir, float dist = 10) {
    if (Physics.Raycast(transform.position + Vector3.up, dir, dist)) {
      return Vector3.zero;
    }
    RaycastHit hit;
    // Reached only when nothing blocks the path from one unit above the feet; the downward ray
    // starts one unit up at the far end and reaches 2 units, and a hit counts only if its root
    // object is named Terrain.
    if (Physics.Raycast(transform.position + Vector3.up + dir * dist, Vector3.down, out hit, 2)) {
      if (hit.collider.transform.root.name == "Terrain") {
        return hit.point;
      }
    }
    return Vector3.zero;
  }

}
