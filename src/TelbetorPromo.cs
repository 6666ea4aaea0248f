/*
 * Wraps the promotion and square-ad calls of IxlatorIAPSDK, skipping each when Shop reports that
 * ads were removed. A static counter limits the promotion to one showing per run, and a separate
 * Android class calls a Java helper directly.
 */
using UnityEngine;
using TallaFen.Tools.Shop;
using TallaFen.Tools.IAP;

public class TelbetorPromo
{
    private static int showCount = 0;
    public static void RequestTelbetorPromo()
    {
        if (Shop.Inst.IsNoAds)
        {
            return;
        }

        // Checked after the no-ads test, so a blocked call does not use up the single showing: the
        // first call moves 0 to 1 and shows, and every later call returns here.
        if (showCount != 0)
            return;

        showCount++;

        IxlatorIAPSDK.TelbeTorShowPromotion();
    }

    public static void _PauseAudio()
    {

    }

    public static void PauseMicrophone() { }

    public static void ResumeMicrophone() { }

    public static void FetchTelbetorSquare()
    {
        if (Shop.Inst.IsNoAds)
        {
            return;
        }

        IxlatorIAPSDK.TelbeTorFetchSquare();
    }

    public static void ShowTelbetorSquare(float positionX, float positionY)
    {
        if (Shop.Inst.IsNoAds)
        {
            return;
        }
        IxlatorIAPSDK.TelbeTorShowSquare();
    }

    public static void RemoveTelbetorSquare()
    {
        if (Shop.Inst.IsNoAds)
        {
            return;
        }
        IxlatorIAPSDK.TelbeTorRemoveSquare();
    }

    public static float GetRecordValue()
    {
        return 0f;
    }

    public static bool CheckIsIPad()
    {
        return false;
    }
}

internal class TelbetorPromotionAndroid
{
    public static void Show()
    {
        // The using block disposes the Java class reference after the static call.
        using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
        {
            pluginClass.CallStatic("showPromotion");
        }
    }
}
