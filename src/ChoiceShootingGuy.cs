/*
 * An empty component; it adds no fields or behaviour.
 */
using UnityEngine;

public class ChoiceShootingGuy : MonoBehaviour
{
}
