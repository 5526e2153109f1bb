using UnityEngine;

/// <summary>
/// Moves its object from the local pose it starts in to EndPosition and EndRotation over Duration
/// seconds, or back.
/// </summary>
public class ObjectTransformer : MonoBehaviour
{
    public Vector3 EndPosition;
    public Vector3 EndRotation;
    public float Duration = 1f;

    Vector3 startPosition;
    Quaternion startRotation;
    float progress;
    int direction;

    void Start()
    {
        startPosition = transform.localPosition;
        startRotation = transform.localRotation;
    }

    public void Play()
    {
        direction = 1;
    }

    public void PlayReversed()
    {
        direction = -1;
    }

    void Update()
    {
        if (direction == 0)
            return;
        progress = Mathf.Clamp01(progress + direction * Time.deltaTime / Duration);
        transform.localPosition = Vector3.Lerp(startPosition, EndPosition, progress);
        transform.localRotation = Quaternion.Lerp(startRotation, Quaternion.Euler(EndRotation), progress);
        if (progress == 0 || progress == 1)
            direction = 0;
    }
}
