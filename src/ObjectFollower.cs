/*
 * Moves this object toward a target at Speed units per second, and removes the object once the
 * target is gone.
 */
using UnityEngine;

public class ObjectFollower : MonoBehaviour
{
    public Transform Target;
    public float Speed = 1f;

	void Start()
    {
        // Detaching from any parent keeps the former parent's movement from adding to the follow
        // motion.
        transform.SetParent(null);
	}
	
	void Update()
    {
        if (Target != null)
        {
            Vector3 ToTarget = Target.position - transform.position;
            // Within 0.01 units the object snaps exactly onto the target, so it never jitters
            // around it.
            if (ToTarget.magnitude < 0.01f)
                transform.position = Target.position;
            else
                transform.position += SHMath.Min(ToTarget.normalized * Speed * Time.deltaTime, ToTarget);
        }
        else
            Destroy(gameObject);
	}
}
