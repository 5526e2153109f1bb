/*
 * An empty component, added to the scene's achievement object by Program.
 */
using UnityEngine;

public class GameAchievement : MonoBehaviour
{
}
