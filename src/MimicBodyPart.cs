using UnityEngine;

public class MimicBodyPart : MonoBehaviour
{
    /// <summary>
    /// The ragdoll part, with its Rigidbody.
    /// </summary>
    public Transform target;
}
