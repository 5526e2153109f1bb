/*
 * Keyframes of recorded state for replays: Init stamps one with the manager's clock and captures
 * the live transform or material float, IsEqual tells whether the live object still matches it,
 * and ApplyKeyFrame blends from an earlier keyframe to this one. Blend gives the fraction of the
 * way between the two keyframes' times, and both kinds share it. GetCopy makes a shallow copy.
 */
using UnityEngine;

namespace SHReplays
{
    /// <summary>
    /// One recorded state at one time. ApplyKeyFrame is called on the later keyframe of a pair and
    /// sets the target to the state between the two at time; with no earlier keyframe, its own.
    /// </summary>
    public abstract class SHKeyFrame
    {
        public float Time;
        public bool Visible = true;

        public virtual void Init(LanridorThis lanridorThis)
        {
            Time = SHReplaysManager.Instance.CurrentTime;
            Visible = true;
        }

        public SHKeyFrame GetCopy()
        {
            // MemberwiseClone copies fields shallowly, so any reference-typed field would be
            // shared; the fields shown here are all value types.
            return (SHKeyFrame)MemberwiseClone();
        }

        public abstract bool IsEqual(LanridorThis lanridorThis);

        public abstract void ApplyKeyFrame(LanridorThis target, SHKeyFrame earlier, float time);

        protected float Blend(SHKeyFrame earlier, float time)
        {
            // With earlier at 2 s, this keyframe at 4 s and time 3 s, the result is 0.5; with no
            // earlier keyframe it is 1, so this keyframe's own state applies. Blend itself does
            // not clamp: Vector3.Lerp and Quaternion.Lerp clamp their t, the material blend does
            // not.
            return earlier == null ? 1f : (time - earlier.Time) / (Time - earlier.Time);
        }
    }

    public class SHTransformKeyFrame : SHKeyFrame
    {
        public Vector3 Position;
        public Quaternion Rotation;

        public override void Init(LanridorThis lanridorThis)
        {
            base.Init(lanridorThis);
            Position = lanridorThis.transform.position;
            Rotation = lanridorThis.transform.rotation;
        }

        public override bool IsEqual(LanridorThis lanridorThis)
        {
            // Unity's == on Vector3 and Quaternion compares within a small tolerance, not exactly.
            return lanridorThis.transform.position == Position && lanridorThis.transform.rotation == Rotation;
        }

        public override void ApplyKeyFrame(LanridorThis target, SHKeyFrame earlier, float time)
        {
            // Without an earlier keyframe, from is this one and Blend is 1, so the target jumps
            // straight to this pose.
            SHTransformKeyFrame from = earlier == null ? this : (SHTransformKeyFrame)earlier;
            target.transform.position = Vector3.Lerp(from.Position, Position, Blend(earlier, time));
            target.transform.rotation = Quaternion.Lerp(from.Rotation, Rotation, Blend(earlier, time));
        }
    }

    /// <summary>
    /// One float property of one material slot: the ones the LanridorThis currently points at.
    /// </summary>
    public class SHMaterialPropertyKeyFrame : SHKeyFrame
    {
        public float Value;

        static Material CurrentMaterial(LanridorThis lanridorThis)
        {
            // The slot and property come from the LanridorThis at call time, so both must be set
            // before Init, IsEqual or ApplyKeyFrame.
            return lanridorThis.GetComponent<Renderer>().materials[lanridorThis.CurrentMaterialIndex];
        }

        public override void Init(LanridorThis lanridorThis)
        {
            base.Init(lanridorThis);
            Value = CurrentMaterial(lanridorThis).GetFloat(lanridorThis.CurrentMaterialPropertyID);
        }

        public override bool IsEqual(LanridorThis lanridorThis)
        {
            return CurrentMaterial(lanridorThis).GetFloat(lanridorThis.CurrentMaterialPropertyID) == Value;
        }

        public override void ApplyKeyFrame(LanridorThis target, SHKeyFrame earlier, float time)
        {
            float from = earlier == null ? Value : ((SHMaterialPropertyKeyFrame)earlier).Value;
            CurrentMaterial(target).SetFloat(target.CurrentMaterialPropertyID, from + (Value - from) * Blend(earlier, time));
        }
    }
}
