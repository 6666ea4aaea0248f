using UnityEngine;

/*
 * The one door to Resources for the managers.
 */
public class ResourcesLoader
{
    public static T loadResource<T>(string pPath) where T : Object
    {
        return Resources.Load<T>(pPath);
    }

    public static void unLoadUnuseAsset()
    {
        Resources.UnloadUnusedAssets();
    }
}
