// Stand-in for Spine.Unity.SkeletonDataAsset: the skeleton data asset; blank here (Resources.Load gives an empty one).
namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.ScriptableObject
    {
    }
}
