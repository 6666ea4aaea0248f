// Stand-in for UnityEngine.UI.GridLayoutGroup: the cell size and spacing that the game reads; children are not laid out.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);

        public Vector2 spacing = Vector2.zero;
    }
}
