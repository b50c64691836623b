// Stand-in for Unity's AnimationCurve and Keyframe (outside code, not rebuilt): keyed curves evaluated with Hermite interpolation over the key tangents.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> m_Curve = new List<Keyframe>();
        [SerializeField] WrapMode m_PreInfinity = WrapMode.ClampForever, m_PostInfinity = WrapMode.ClampForever;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public AnimationCurve() { }

        List<Keyframe> K => m_Curve ??= new List<Keyframe>();

        public Keyframe[] keys
        {
            get => K.ToArray();
            set { m_Curve = new List<Keyframe>(value ?? new Keyframe[0]); m_Curve.Sort((a, b) => a.time.CompareTo(b.time)); }
        }
        public int length => K.Count;
        public Keyframe this[int index] => K[index];
        public WrapMode preWrapMode { get => m_PreInfinity; set => m_PreInfinity = value; }
        public WrapMode postWrapMode { get => m_PostInfinity; set => m_PostInfinity = value; }

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < K.Count && K[i].time < key.time) i++;
            if (i < K.Count && K[i].time == key.time) return -1;
            K.Insert(i, key);
            return i;
        }
        public void RemoveKey(int index) => K.RemoveAt(index);
        public int MoveKey(int index, Keyframe key) { K.RemoveAt(index); return AddKey(key); }

        public float Evaluate(float time)
        {
            var k = K;
            if (k.Count == 0) return 0f;
            if (k.Count == 1) return k[0].value;
            float start = k[0].time, end = k[k.Count - 1].time, len = end - start;
            if (time < start) time = Wrap(m_PreInfinity, time - start, len) + start;
            else if (time > end) time = Wrap(m_PostInfinity, time - start, len) + start;
            if (time <= start) return k[0].value;
            if (time >= end) return k[k.Count - 1].value;
            int i = 1;
            while (k[i].time < time) i++;
            Keyframe a = k[i - 1], b = k[i];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * m1;
        }

        static float Wrap(WrapMode mode, float t, float len)
        {
            if (len <= 0f) return 0f;
            if (mode == WrapMode.Loop) return Mathf.Repeat(t, len);
            if (mode == WrapMode.PingPong) return Mathf.PingPong(t, len);
            return Mathf.Clamp(t, 0f, len);
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float s = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
            => new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
    }
}
