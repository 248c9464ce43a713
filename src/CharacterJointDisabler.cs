using UnityEngine;

public class CharacterJointDisabler : MonoBehaviour
{
    private Rigidbody _connectedBody;

    /// <summary>
    /// Keeps the body the joint connects to, then destroys the joint.
    /// </summary>
    public void CopyValuesAndDestroyJoint(CharacterJoint joint)
    {
        _connectedBody = joint.connectedBody;
        Destroy(joint);
    }

    /// <summary>
    /// Adds the joint back with the kept values and removes this component.
    /// </summary>
    public void CreateJointAndDestoryThis()
    {
        gameObject.AddComponent<CharacterJoint>().connectedBody = _connectedBody;
        Destroy(this);
    }
}
