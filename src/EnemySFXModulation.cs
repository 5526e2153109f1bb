/*
 * Each frame, sets this object's audio volume and low-pass cutoff from the angle between the
 * player's facing and the direction to this object. Within 20 degrees of that facing the sound is
 * quietest and most muffled, and it grows louder and brighter further off-axis. Start finds the
 * Player-tagged object once.
 */
using UnityEngine;

public class EnemySFXModulation : MonoBehaviour
{
    AudioSource audiosource;
    AudioLowPassFilter lpf;

    Transform myPosition;
    Transform playerPosition;

    // Use this for initialization
    void Start()
    {
        audiosource = gameObject.GetComponent<AudioSource>();
        lpf = gameObject.GetComponent<AudioLowPassFilter>();
        myPosition = gameObject.transform;
        playerPosition = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {

        Vector3 playerDirection = playerPosition.forward;
        Vector3 playerToMeDir = (myPosition.position - playerPosition.position).normalized;

        float angle = Vector3.Angle(playerDirection, playerToMeDir);

        // Both bands meet at 30 degrees (0.04 and 900 Hz); at 180 degrees the volume reaches 0.06
        // and the cutoff 2400 Hz.
        if (angle > 20 && angle <= 30)
        {
            audiosource.volume = 0.02f + ((angle - 20) / 500);
            lpf.cutoffFrequency = 800 + ((angle - 20) * 10);

        }
        else if (angle > 30)
        {
            audiosource.volume = 0.04f + ((angle - 30) / 7500);
            lpf.cutoffFrequency = 900 + ((angle - 30) * 10);

        }
        else
        {
            audiosource.volume = 0.02f;
            lpf.cutoffFrequency = 800;
        }
    }
}
