using UnityEngine;

/// <summary>
/// Holds the level's enemies as its children.
/// </summary>
public class PejAiManager : MonoBehaviour
{
    public static PejAiManager CURRENT;

    void Awake()
    {
        CURRENT = this;
    }

    public GameObject GetEnemy(string name)
    {
        Transform enemy = transform.Find(name);
        return enemy != null ? enemy.gameObject : null;
    }
}
