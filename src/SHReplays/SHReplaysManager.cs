/*
 * Drives a replay's clock and phases: StartRecording zeroes the clock and each LanridorThis joins
 * Recorded on its next Update; StopRecording makes each one close its timelines; StartPlayback
 * builds one mimic object per recorded object, sharing its timelines, and LateUpdate poses every
 * mimic at CurrentTime before advancing the clock.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SHReplays
{
    /// <summary>
    /// Runs the replay clock: records the LanridorThis objects, then plays them back through
    /// SHMimicObjects. The clock moves at the end of each frame.
    /// </summary>
    public class SHReplaysManager : MonoBehaviour
    {
        public static SHReplaysManager Instance;

        public float CurrentTime;
        public bool IsRecording;
        public bool IsPlaying;
        public List<LanridorThis> Recorded = new List<LanridorThis>();
        public List<SHMimicObject> Mimics = new List<SHMimicObject>();

        void Awake()
        {
            Instance = this;
        }

        public void StartRecording()
        {
            CurrentTime = 0;
            IsRecording = true;
        }

        public void StopRecording()
        {
            foreach (LanridorThis recorded in Recorded)
                recorded.StopRecording();
            IsRecording = false;
        }

        public void StartPlayback()
        {
            CurrentTime = 0;
            IsPlaying = true;
            foreach (LanridorThis recorded in Recorded)
            {
                GameObject copy = new GameObject(recorded.name + " mimic");
                Renderer renderer = recorded.GetComponent<Renderer>();
                if (renderer != null)
                    copy.AddComponent<Renderer>().materials = renderer.materials.Select(m => new Material(m)).ToArray();
                SHMimicObject mimic = copy.AddComponent<SHMimicObject>();
                mimic.MimicComponent = copy.AddComponent<LanridorThis>();
                // The mimic reuses the recorded timelines rather than copying them, so they are
                // prepared and simulated in place.
                mimic.Timelines = recorded.Timelines;
                foreach (SHTimeline timeline in mimic.Timelines)
                {
                    timeline.PrepareForPlayback();
                    timeline.SimulateFirstFrame(mimic);
                }
                Mimics.Add(mimic);
            }
            // Clearing Recorded hands the objects over to Mimics; a later StopRecording then has
            // nothing to close.
            Recorded.Clear();
        }

        void LateUpdate()
        {
            if (IsPlaying)
            {
                foreach (SHMimicObject mimic in Mimics)
                {
                    foreach (SHTimeline timeline in mimic.Timelines)
                        timeline.UpdateMimicObject(mimic, CurrentTime);
                }
            }
            // The clock advances after the mimics are posed, so each frame shows the time at its
            // start: the first played frame uses 0.
            if (IsRecording || IsPlaying)
                CurrentTime += Time.deltaTime;
        }
    }
}
