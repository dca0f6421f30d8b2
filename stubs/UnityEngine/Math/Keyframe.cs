// Stand-in for UnityEngine.Keyframe (Unity engine): one key of an AnimationCurve (time, value, tangents).
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Keyframe also carries tangent weights and a weighted mode; this stub has neither.
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public struct Keyframe
    {
        [JsonProperty("time")] float m_Time;
        [JsonProperty("value")] float m_Value;
        [JsonProperty("inTangent")] float m_InTangent;
        [JsonProperty("outTangent")] float m_OutTangent;

        public Keyframe(float time, float value)
            : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }
}
