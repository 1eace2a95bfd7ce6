using UnityEngine;

/// <summary>
/// Drives one ragdoll part's joint toward the pose of its animated counterpart.
/// </summary>
public class SyncPhysicsObjects : MonoBehaviour
{
    [SerializeField] Transform animatedCounterpart;

    ConfigurableJoint joint;
    Quaternion startLocalRotation;
    float startSlerpPositionSpring;
    bool followAnimation = true;

    void Awake()
    {
        joint = GetComponent<ConfigurableJoint>();
        startLocalRotation = transform.localRotation;
        startSlerpPositionSpring = joint.slerpDrive.positionSpring;
    }

    public void UpdateJointFromAnimation()
    {
        if (!followAnimation)
            return;
        // The joint's target is relative to the part's starting local rotation.
        joint.targetRotation = Quaternion.Inverse(animatedCounterpart.localRotation) * startLocalRotation;
    }

    public void MakeRagdoll()
    {
        JointDrive jointDrive = joint.slerpDrive;
        jointDrive.positionSpring = 0;
        joint.slerpDrive = jointDrive;
        followAnimation = false;
    }

    public void MakeActiveRagdoll()
    {
        JointDrive jointDrive = joint.slerpDrive;
        jointDrive.positionSpring = startSlerpPositionSpring;
        joint.slerpDrive = jointDrive;
        followAnimation = true;
    }
}
