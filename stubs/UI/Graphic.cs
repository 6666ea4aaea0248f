// Stand-in for UnityEngine.UI.Graphic/MaskableGraphic: the base of UI visuals, keeping color, material and raycastTarget.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public bool raycastTarget = true;

        private Material m_Material;

        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
