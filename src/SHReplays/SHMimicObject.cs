using System.Collections.Generic;
using UnityEngine;

namespace SHReplays
{
    /// <summary>
    /// The copy that plays a recorded object back from its timelines.
    /// </summary>
    public class SHMimicObject : MonoBehaviour
    {
        public LanridorThis MimicComponent;
        public List<SHTimeline> Timelines;

        public void SetMimicObjectActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
