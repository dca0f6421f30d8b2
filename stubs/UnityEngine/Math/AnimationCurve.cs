// Stand-in for UnityEngine.AnimationCurve (Unity engine): keys evaluated by cubic Hermite interpolation with wrap modes.
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class AnimationCurve
    {
        [JsonProperty("keys")] Keyframe[] m_Keys;
        [JsonProperty("preWrapMode")] WrapMode m_PreWrapMode = WrapMode.ClampForever;
        [JsonProperty("postWrapMode")] WrapMode m_PostWrapMode = WrapMode.ClampForever;

        public AnimationCurve()
        {
            m_Keys = new Keyframe[0];
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>A copy of the keys, sorted by time; setting replaces them all.</summary>
        public Keyframe[] keys
        {
            get { return Keys.Clone() as Keyframe[]; }
            set
            {
                Keyframe[] copy = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                SortByTime(copy);
                m_Keys = copy;
            }
        }

        public int length { get { return Keys.Length; } }

        public Keyframe this[int index] { get { return Keys[index]; } }

        public WrapMode preWrapMode { get { return m_PreWrapMode; } set { m_PreWrapMode = value; } }
        public WrapMode postWrapMode { get { return m_PostWrapMode; } set { m_PostWrapMode = value; } }

        Keyframe[] Keys
        {
            get
            {
                if (m_Keys == null) m_Keys = new Keyframe[0];
                return m_Keys;
            }
        }

        [OnDeserialized]
        void SortAfterLoad(StreamingContext context)
        {
            SortByTime(Keys);
        }

        static void SortByTime(Keyframe[] array)
        {
            for (int i = 1; i < array.Length; i++)
            {
                Keyframe key = array[i];
                int j = i - 1;
                while (j >= 0 && array[j].time > key.time)
                {
                    array[j + 1] = array[j];
                    j--;
                }
                array[j + 1] = key;
            }
        }

        public float Evaluate(float time)
        {
            Keyframe[] k = Keys;
            if (k.Length == 0) return 0f;
            if (k.Length == 1) return k[0].value;

            float start = k[0].time;
            float end = k[k.Length - 1].time;
            float span = end - start;
            if (time < start) time = Wrap(time, start, span, m_PreWrapMode);
            else if (time > end) time = Wrap(time, start, span, m_PostWrapMode);
            if (time <= start) return k[0].value;
            if (time >= end) return k[k.Length - 1].value;

            int i = 0;
            while (i < k.Length - 2 && time >= k[i + 1].time) i++;
            return Hermite(k[i], k[i + 1], time);
        }

        static float Wrap(float time, float start, float span, WrapMode mode)
        {
            if (span <= 0f) return start;
            switch (mode)
            {
                case WrapMode.Loop:
                    return start + Mathf.Repeat(time - start, span);
                case WrapMode.PingPong:
                    return start + Mathf.PingPong(time - start, span);
                default:
                    return Mathf.Clamp(time, start, start + span);
            }
        }

        /// <summary>
        /// Unity bends a segment by its keys' tangent weights when a key is set to weighted mode;
        /// this stub has no weights and always evaluates plain, unweighted cubic Hermite between
        /// the two keys.
        /// </summary>
        static float Hermite(Keyframe a, Keyframe b, float time)
        {
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float s = (time - a.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
        }
    }
}
