/*
 * An empty component, added to each scene's achievement object by Program.
 */
using UnityEngine;

public class LevelData : MonoBehaviour
{
}
