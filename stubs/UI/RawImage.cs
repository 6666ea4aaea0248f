// Stand-in for UnityEngine.UI.RawImage: shows a Texture (the camera preview).
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }
}
