using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows queued texts one after another, each for its time, and logs each as it is shown;
/// drawing them is the engine's.
/// </summary>
public class TextManager : MonoBehaviour
{
    public static TextManager THIS;

    public float UptitleTime = 3f;

    Queue<KeyValuePair<string, float>> queue = new Queue<KeyValuePair<string, float>>();
    float timeLeft;

    void Awake()
    {
        THIS = this;
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0 && queue.Count > 0)
        {
            KeyValuePair<string, float> text = queue.Dequeue();
            timeLeft = text.Value;
            Debug.Log("Text shown: " + text.Key);
        }
    }

    public bool IsQueueEmpty()
    {
        return queue.Count == 0;
    }

    public static void DisplayQuick(string text, float seconds)
    {
        THIS.queue.Enqueue(new KeyValuePair<string, float>(text, seconds));
    }

    public static void AddUptitleToSHGUIQueue(string text)
    {
        THIS.queue.Enqueue(new KeyValuePair<string, float>(text, THIS.UptitleTime));
    }
}
