/*
 * An empty component; it carries no fields or behaviour.
 */
using UnityEngine;

public class GunPickup : MonoBehaviour
{
}
