// Stand-in for the Unity engine's animation: Animator holds its parameters by name (float, int, bool);
// nothing is animated. A clip's animation event is raised by name with FireEvent (the host or a test
// plays the clip's part). AnimationCurve evaluates its keys as Unity does (cubic Hermite between
// keys, by their tangents; held outside). A blank clip that the scene gives the state a bool
// parameter turns on (AddClip) raises its end event once it has played its length in game time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();

        T Get<T>(string name) { object v; return m_parameters.TryGetValue(name, out v) && v is T t ? t : default(T); }

        public void SetFloat(string name, float value) { m_parameters[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetInteger(string name, int value) { m_parameters[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetBool(string name, bool value)
        {
            KeyValuePair<float, string> clip;
            if (value && !GetBool(name) && m_clips.TryGetValue(name, out clip))
                gameObject.AddComponent<ClipPlayer>().Play(this, name, clip.Key, clip.Value);
            m_parameters[name] = value;
        }
        public bool GetBool(string name) { return Get<bool>(name); }

        /// <summary>An animation event of the playing clip: calls the function on the object's scripts.</summary>
        public void FireEvent(string functionName) { gameObject.SendMessage(functionName); }

        readonly Dictionary<string, KeyValuePair<float, string>> m_clips = new Dictionary<string, KeyValuePair<float, string>>();

        /// <summary>The scene's controller: the state that the bool parameter turns on plays a blank clip
        /// of this length (seconds) with the animation event endEvent at its end.</summary>
        public void AddClip(string boolName, float length, string endEvent) { m_clips[boolName] = new KeyValuePair<float, string>(length, endEvent); }

        /// <summary>Plays a clip's length in game time, then raises its end event if its state still holds.</summary>
        class ClipPlayer : MonoBehaviour
        {
            Animator m_animator;
            string m_bool, m_event;

            internal void Play(Animator animator, string boolName, float length, string endEvent)
            {
                m_animator = animator; m_bool = boolName; m_event = endEvent;
                Invoke("End", length);
            }

            void End()
            {
                Destroy(this);
                if (m_animator && m_animator.GetBool(m_bool)) m_animator.FireEvent(m_event);
            }
        }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (time > b.time) continue;
                float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
                     + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }
}
