using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps inactive objects for reuse. An object goes in deactivated and comes out active again, its
/// IPoolable parts told each time.
/// </summary>
public class PoolerScript : MonoBehaviour
{
    public static PoolerScript Instance;

    List<GameObject> pool = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    public void PoolObject(GameObject gameObject)
    {
        gameObject.SetActive(false);
        pool.Add(gameObject);
        foreach (IPoolable poolable in gameObject.GetComponents<IPoolable>())
            poolable.OnPoolEnter();
    }

    /// <summary>
    /// A pooled object of that name, or null.
    /// </summary>
    public GameObject GetPooledObject(string name)
    {
        GameObject found = pool.FirstOrDefault(o => o.name == name);
        if (found == null)
            return null;
        pool.Remove(found);
        found.SetActive(true);
        foreach (IPoolable poolable in found.GetComponents<IPoolable>())
            poolable.OnPoolExit();
        return found;
    }
}
