/*
 * Renders a chosen camera into an offscreen texture scaled to 240 pixels wide and saves it as a
 * PNG under persistentDataPath. Awake stores the component in a static field and fixes the file
 * path, so the static Shot, Camera and GetPicturePath depend on an instance having woken first,
 * and the last instance to wake is the one used.
 */
using UnityEngine;

public class ShopScreenShotUtil : MonoBehaviour
{
    const float SCREEN_SHOT_WIDTH = 240f;
    public const string CAPTURE_FILE_NAME  = "ShopLotteryShare.png";
    
    static ShopScreenShotUtil mInstance;
    static string mPicturePath;

    public Camera captureCamera;
    
    void Awake()
    {
        mInstance = this;
        mPicturePath = Application.persistentDataPath + "/" + CAPTURE_FILE_NAME;
    }

    public static void Shot()
    {
        mInstance.TackCapture();
    }

    void TackCapture()
    {
        // The same rate scales both sides, keeping the aspect ratio: a 1080x1920 screen gives rate
        // 0.222 and a 240x426.67 rect, which becomes a 240x426 texture after the int casts.
        float rate = SCREEN_SHOT_WIDTH / Screen.width;
        CaptureCamera( captureCamera, new Rect( 0, 0, Screen.width * rate, Screen.height * rate ), GetPicturePath() );
    }

    void CaptureCamera( Camera camera, Rect rect, string imgPath )
    {
        // 创建一个RenderTexture对象  
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 24);
        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
        camera.targetTexture = rt;
        // Rendering by hand fills rt now instead of waiting for the camera's next frame.
        camera.Render();   
        
        // 激活这个rt, 并从中中读取像素。  
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素  
        screenShot.Apply();

        // 重置相关参数，以使用camera继续在屏幕上显示  
        camera.targetTexture = null;
        RenderTexture.active = null;
        // The render texture and, after encoding, the Texture2D are destroyed here because neither
        // is kept.
        Destroy(rt);
        
        // 最后将这些纹理数据，成一个png图片文件  
        byte[] bytes = screenShot.EncodeToPNG();
        Destroy(screenShot);
        // Each shot overwrites the same file.
        System.IO.File.WriteAllBytes(imgPath, bytes);
    }

    public static string GetPicturePath()
    {
        return mPicturePath;
    }    

    public static Camera Camera
    {
        get
        {
            return mInstance.captureCamera;
        }
        set
        {
            mInstance.captureCamera = value;
        }
    }
}
