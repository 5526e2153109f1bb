using UnityEngine;

public static class SHMath
{
    /// <summary>
    /// The shorter of the two vectors.
    /// </summary>
    public static Vector3 Min(Vector3 a, Vector3 b)
    {
        return a.magnitude <= b.magnitude ? a : b;
    }
}
