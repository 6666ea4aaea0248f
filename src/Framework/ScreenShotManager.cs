using System.IO;
using UnityEngine;

/*
 * The share poster: a texture from Resources written once as a PNG under persistentDataPath,
 * whose path the share calls hand to the native layer.
 */
public class ScreenShotManager : BaseManager<ScreenShotManager>
{
    private const string POSTER_FILE_NAME = "poster.png";

    public void LoadTextureSaveToPersistentDataPath(string pResourcePath)
    {
        Texture2D texture = ResourcesLoader.loadResource<Texture2D>(pResourcePath);
        File.WriteAllBytes(GetPosterPath(), texture.EncodeToPNG());
    }

    public string GetPosterPath()
    {
        return Application.persistentDataPath + "/" + POSTER_FILE_NAME;
    }
}
