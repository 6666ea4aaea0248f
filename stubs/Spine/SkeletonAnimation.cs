// Stand-in for Spine.Unity.SkeletonRenderer/SkeletonAnimation: a skeleton in the scene that keeps an AnimationState and advances it each Update.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        [NoCopy] public bool valid;

        public virtual void Initialize(bool overwrite)
        {
            valid = true;
        }

        protected virtual void Awake()
        {
            Initialize(false);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [NoCopy] public Spine.AnimationState state = new Spine.AnimationState();

        public float timeScale = 1f;

        public bool loop;

        [SerializeField] private string _animationName;

        // Overwriting starts over: the tracks are cleared and the starting animation set again.
        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite)
            {
                return;
            }
            base.Initialize(overwrite);
            state.ClearTracks();
            if (!string.IsNullOrEmpty(_animationName))
            {
                state.SetAnimation(0, _animationName, loop);
            }
        }

        protected virtual void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
