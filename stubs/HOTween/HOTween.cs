// Small working replacement for the HOTween tween library (no registry serves it), written from
// what the game's scripts call: a tween moves a public float field of its target from its value
// when the tween starts to the end value, after its delay, eased, advanced each frame by the
// player loop through a hidden object, as the library does.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum UpdateType { Update }

    public enum EaseType { Linear, EaseOutBack }

    public class TweenParms
    {
        internal string property;
        internal float endValue;
        internal UpdateType updateType;
        internal EaseType ease;
        internal bool autoKill = true;
        internal float delay;

        public TweenParms Prop(string fieldName, object endVal) { property = fieldName; endValue = Convert.ToSingle(endVal); return this; }
        public TweenParms UpdateType(UpdateType type) { updateType = type; return this; }
        public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
        public TweenParms AutoKill(bool kill) { autoKill = kill; return this; }
        public TweenParms Delay(float seconds) { delay = seconds; return this; }
    }

    public class Tweener
    {
        internal object target;
        internal FieldInfo field;
        internal float duration;
        internal TweenParms parms;
        internal float elapsed;
        internal float startValue;
        internal bool killed;

        public void Kill() { killed = true; }

        // Returns true once the tween is done.
        internal bool Advance(float deltaTime)
        {
            if (elapsed < parms.delay && elapsed + deltaTime >= parms.delay) startValue = (float)field.GetValue(target);
            elapsed += deltaTime;
            if (elapsed < parms.delay) return false;
            float t = duration > 0 ? Mathf.Clamp01((elapsed - parms.delay) / duration) : 1f;
            if (parms.ease == EaseType.EaseOutBack)
            {
                const float overshoot = 1.70158f;
                t = 1 + (overshoot + 1) * (t - 1) * (t - 1) * (t - 1) + overshoot * (t - 1) * (t - 1);
            }
            field.SetValue(target, startValue + (parms.endValue - startValue) * t);
            return elapsed >= parms.delay + duration;
        }
    }

    public class HOTween : MonoBehaviour
    {
        static List<Tweener> tweens = new List<Tweener>();
        static HOTween runner;

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("HOTween");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<HOTween>();
            }
            Tweener tweener = new Tweener { target = target, duration = duration, parms = parms, field = target.GetType().GetField(parms.property) };
            tweener.startValue = (float)tweener.field.GetValue(target);
            tweens.Add(tweener);
            return tweener;
        }

        void Update()
        {
            foreach (Tweener tweener in tweens.ToArray())
            {
                if (tweener.killed || (tweener.Advance(Time.deltaTime) && tweener.parms.autoKill)) tweens.Remove(tweener);
            }
        }
    }
}
