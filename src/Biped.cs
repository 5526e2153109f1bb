using UnityEngine;

/// <summary>
/// A body that is either animated or a ragdoll: in ragdoll its rigid bodies are left to physics.
/// </summary>
public class Biped : MonoBehaviour
{
    public Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void EnableRagdoll()
    {
        SetKinematic(false);
    }

    public void DisableRagdoll()
    {
        SetKinematic(true);
    }

    public void GetUp()
    {
        DisableRagdoll();
        animator.SetTrigger("GetUp");
    }

    void SetKinematic(bool kinematic)
    {
        foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
            body.isKinematic = kinematic;
    }
}
