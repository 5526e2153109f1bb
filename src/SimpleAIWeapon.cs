/*
 * Holds a weapon's shot direction and a flag that a shot happened.
 */
using UnityEngine;

public class SimpleAIWeapon : MonoBehaviour
{
    public Vector3 ShootDirection;
    public bool ShootHappened;
}
