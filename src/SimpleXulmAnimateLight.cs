using System;
using UnityEngine;

/// <summary>
/// Each time it is enabled, turns its light on at Intensity and fades it out over Duration, then
/// turns it off and calls OnAnimEnd.
/// </summary>
public class SimpleXulmAnimateLight : MonoBehaviour
{
    public Light target;
    public float Intensity = 1f;
    public float Duration = 0.3f;
    public Action OnAnimEnd;

    float elapsed;

    void OnEnable()
    {
        elapsed = 0;
        target.enabled = true;
        target.intensity = Intensity;
    }

    void Update()
    {
        if (!target.enabled)
            return;
        elapsed += Time.deltaTime;
        target.intensity = Intensity * Mathf.Clamp01(1 - elapsed / Duration);
        if (elapsed >= Duration)
        {
            target.enabled = false;
            if (OnAnimEnd != null)
                OnAnimEnd();
        }
    }
}
