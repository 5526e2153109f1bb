/*
 * Lets a set of renderers be switched to one shared material and later restored. The first
 * OnEnable records each renderer's current material. Each later enable, in edit mode too, puts
 * those recorded materials back. Disabling and re-enabling therefore undoes MassChangeMaterialTo.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ParticleMaterialChanger : MonoBehaviour {

    public List<Renderer> rendererList = null;
    /// <summary>
    /// Matched to rendererList by index, so the list must keep its order and length after the first
    /// enable.
    /// </summary>
    List<Material> originalMaterials;

    bool inited = false;

    // Use this for initialization
    void Start () {
	

	}

    void OnEnable()
    {
        if (!inited)
        {
            inited = true;
            originalMaterials = new List<Material>();
            for (int i = 0; i < rendererList.Count; i++)
            {
                // Reading Renderer.material gives this renderer its own material instance, and
                // that instance is what gets recorded.
                originalMaterials.Add(rendererList[i].GetComponent<Renderer>().material);
            }
        }
        else
        {
            for (int i = 0; i < rendererList.Count; i++)
            {
                rendererList[i].GetComponent<Renderer>().material = originalMaterials[i];
            }
        }
    }

    public void MassChangeMaterialTo(Material m)
    {
        for (int i = 0; i < rendererList.Count; i++)
        {
            // Every listed renderer receives the same material, replacing its current one.
            rendererList[i].GetComponent<Renderer>().material= m;
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
