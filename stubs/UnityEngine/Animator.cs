// Stand-in for UnityEngine.Animator: remembers the state played; its normalizedTime grows by speed per second of game time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour, IEngineTick
    {
        string m_State = "";
        float m_NormalizedTime;
        Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            // layer is ignored here, while Unity plays the state on that layer.
            m_State = stateName;
            m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void Rebind()
        {
            m_State = "";
            m_NormalizedTime = 0f;
            m_Parameters.Clear();
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored, so every layer reports the state Play last set.
            return new AnimatorStateInfo(m_State, m_NormalizedTime);
        }

        void IEngineTick.Tick()
        {
            m_NormalizedTime += speed * Time.deltaTime;
        }
    }

    public struct AnimatorStateInfo
    {
        string m_Name;
        float m_NormalizedTime;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            m_Name = name;
            m_NormalizedTime = normalizedTime;
        }

        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }
    }
}
