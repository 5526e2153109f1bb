/*
 * Triggers ObjectTransformer components forward or in reverse. One pair of methods drives the
 * objects listed in connectedTransformers, and the other pair drives every transformer nested
 * under this object. Both pairs simply forward to each transformer's own Play or PlayReversed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectTransformerDistributor : MonoBehaviour {

    public List<GameObject> connectedTransformers = new List<GameObject>();
    

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Play()
    {
        foreach( GameObject iObject in connectedTransformers)
        {
            // GetComponentInChildren searches the object itself and then its active descendants,
            // returning only the first match. Each listed object therefore drives at most one
            // transformer, and objects with none are skipped.
            var transformerObject = iObject.GetComponentInChildren<ObjectTransformer>();
            if( transformerObject != null)
            {
                transformerObject.Play();
            }
        }
    }

    public void PlayReversed()
    {
        foreach (GameObject iObject in connectedTransformers)
        {
            var transformerObject = iObject.GetComponentInChildren<ObjectTransformer>();
            if (transformerObject != null)
            {
                transformerObject.PlayReversed();
            }
        }
    }

    public void PlayAllNested()
    {
        // This ignores connectedTransformers entirely. It collects every active transformer on
        // this object and all of its descendants.
        var allObjects = GetComponentsInChildren<ObjectTransformer>();
        foreach(ObjectTransformer iTransformer in allObjects)
        {
            iTransformer.Play();
        }
    }

    public void PlayReversedAllNested()
    {
        var allObjects = GetComponentsInChildren<ObjectTransformer>();
        foreach (ObjectTransformer iTransformer in allObjects)
        {
            iTransformer.PlayReversed();
        }
    }
}
