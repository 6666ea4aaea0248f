// Stand-in for Spine.Unity.SkeletonGraphic: a skeleton drawn as UI that keeps an AnimationState and advances it each Update.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;

        public string startingAnimation;

        public bool startingLoop;

        public float timeScale = 1f;

        [NoCopy] private Spine.AnimationState m_State = new Spine.AnimationState();

        [NoCopy] private bool m_Initialized;

        public Spine.AnimationState AnimationState
        {
            get { return m_State; }
        }

        // Overwriting starts over: the tracks are cleared and the starting animation set again.
        public void Initialize(bool overwrite)
        {
            if (m_Initialized && !overwrite)
            {
                return;
            }
            m_Initialized = true;
            m_State.ClearTracks();
            if (!string.IsNullOrEmpty(startingAnimation))
            {
                m_State.SetAnimation(0, startingAnimation, startingLoop);
            }
        }

        protected virtual void Awake()
        {
            Initialize(false);
        }

        protected virtual void Update()
        {
            m_State.Update(Time.deltaTime * timeScale);
        }
    }
}
