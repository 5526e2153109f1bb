using System.Collections.Generic;
using UnityEngine;

namespace SHReplays
{
    /// <summary>
    /// Records its object while SHReplaysManager records: the first frame when recording starts, a
    /// frame each frame, the last frame when it goes. It records its transform, and any timeline
    /// added to Timelines.
    /// </summary>
    public class LanridorThis : MonoBehaviour
    {
        public int CurrentMaterialIndex;
        public int CurrentMaterialPropertyID;
        public List<SHTimeline> Timelines = new List<SHTimeline>();

        bool recording;

        void Awake()
        {
            Timelines.Add(new SHTimeline(() => new SHTransformKeyFrame()));
        }

        void Update()
        {
            if (!SHReplaysManager.Instance.IsRecording)
                return;
            if (!recording)
            {
                recording = true;
                SHReplaysManager.Instance.Recorded.Add(this);
                foreach (SHTimeline timeline in Timelines)
                    timeline.RecordFirstFrame(this);
            }
            else
            {
                foreach (SHTimeline timeline in Timelines)
                    timeline.RecordFrame(this);
            }
        }

        void OnDisable()
        {
            StopRecording();
        }

        public void StopRecording()
        {
            if (!recording)
                return;
            recording = false;
            foreach (SHTimeline timeline in Timelines)
                timeline.RecordLastFrame(this);
        }
    }
}
