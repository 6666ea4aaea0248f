// Stand-in for UnityEngine.UI.ScrollRect: keeps the vertical scroll position (normalized, 0..1); nothing scrolls by itself.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;

        public bool vertical = true;

        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { m_NormalizedPosition.y = Mathf.Clamp01(value); }
        }
    }
}
