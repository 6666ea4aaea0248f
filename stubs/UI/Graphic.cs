// Stand-in for UnityEngine.UI.Graphic/MaskableGraphic: the base of UI visuals, keeping color and material.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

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
