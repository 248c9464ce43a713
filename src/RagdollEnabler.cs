/*
 * Keeps a character's ragdoll dormant until needed: Awake freezes every CharacterJoint body and
 * hands each joint to a new CharacterJointDisabler, and ActivateRagdoll reverses this and returns
 * the root Rigidbody.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagdollEnabler : MonoBehaviour
{
     private List<CharacterJointDisabler> _jointDisablers = null;

    private void Awake()
    {
        //CONTINUOUS DETECTION + RIGIDVBODIES INCREASE EFFICIENCY OF JOINTS
        var rbs = GetComponentsInChildren<Rigidbody>();
        foreach (var rb in rbs) rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

        // TURN OFF JOINT CONNECTION WHEN NOT USED
        CharacterJoint[] joints = transform.GetComponentsInChildren<CharacterJoint>();
        _jointDisablers = new List<CharacterJointDisabler>();

        for (int i = 0; i < joints.Length; i++)
        {
            // Each joint object must carry a Collider and a Rigidbody, or these lines throw.
            joints[i].GetComponent<Collider>().enabled = false;
            joints[i].GetComponent<Rigidbody>().isKinematic = true;

            CharacterJointDisabler jd = joints[i].gameObject.AddComponent<CharacterJointDisabler>();
            jd.CopyValuesAndDestroyJoint(joints[i]);
            _jointDisablers.Add(jd);
        }

        // The root object also needs its own Rigidbody and Collider, which stay inert until
        // activation.
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Collider>().enabled = false;
    }

    public Rigidbody ActivateRagdoll()
    {
        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<Collider>().enabled = true;
        // Clearing all constraints lets the root move and rotate freely with the limbs.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        for (int i = 0; i < _jointDisablers.Count; i++)
        {
            _jointDisablers[i].GetComponent<Collider>().enabled = true;
            _jointDisablers[i].GetComponent<Rigidbody>().isKinematic = false;
            _jointDisablers[i].CreateJointAndDestoryThis();
        }
        return GetComponent<Rigidbody>();
    }
}
