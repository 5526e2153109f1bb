/*
 * A component carrying only punchingPower, which starts at 0.5.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float punchingPower = 0.5f;
}
