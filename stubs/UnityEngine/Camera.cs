// Stand-in for UnityEngine.Camera and Screen: an orthographic camera on a 720x1280 portrait screen; Camera.main is the active camera tagged MainCamera.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        static Camera s_Main;

        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                if (s_Main == null || !s_Main.gameObject.activeInHierarchy || !s_Main.CompareTag("MainCamera"))
                {
                    GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                    s_Main = go == null ? null : go.GetComponent<Camera>();
                }
                return s_Main;
            }
        }

        public float nearClipPlane { get; set; } = 0.3f;
        public RenderTexture targetTexture { get; set; }

        // Pixels to world units: the view is orthographicSize*2 units high, centred on the camera; z is the distance in front of it.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float scale = 2f * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((position.x - Screen.width / 2f) * scale + c.x, (position.y - Screen.height / 2f) * scale + c.y, c.z + position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public void Render()
        {
        }

        internal static void ClearCache()
        {
            s_Main = null;
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }
}
