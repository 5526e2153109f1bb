/*
 * Times Duration seconds from when it first updates, then destroys the referenced collider object.
 */
using UnityEngine;

public class OnTrainAnimationEnd : MonoBehaviour {

    public float Duration = 0.85f;
    float time = 0f;

    public GameObject TrainFakeCollider;

	// Update is called once per frame
	void Update () {

        time += Time.deltaTime;

        if (time >= Duration)
        {
            Destroy(TrainFakeCollider);
            // Only this component is destroyed, not its game object, so the timer stops after
            // firing once.
            Destroy(this);
        }
	}
}
