using UnityEngine;

public class ChainForceMeter : MonoBehaviour {
	public static float Distance;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Straight-line distance to the joint's connected body, shared statically, so only one
		// meter instance is meaningful at a time.
		Distance = (GetComponent<SpringJoint>().connectedBody.position - transform.position).magnitude;
	}
}
