/*
 * Callback types of the native ads/billing bridge (IxlatorIAPSDK): the bridge subscribes a
 * method of the callback object by the name of the delegate's method, and SDKCallBack marks its
 * handlers with them.
 */
namespace TallaFen.Tools.IAP
{
    public delegate void delfinshRewardedVedioCallBack(string tag);
    public delegate void delnotfinshRewardedVedioCallBack(string tag);

    public delegate void delstartAudioCallBack();
    public delegate void delfinishAudioCallBack();

    public delegate void delAppWallClickCallBack(string appName);
    public delegate void delAppWallCloseCallBack();
    public delegate void delAppWallExitApplicationCallBack();

    public delegate void delpushadshowCallBack();
    public delegate void delpushadcloseCallBack();
    public delegate void delpushadclclickCallBack();

    public delegate void delshowAdCallBack();
    public delegate void delcloseAdCallBack();

    public delegate void delTelbeTorPushAdShow(string paras);
    public delegate void delTelbeTorPushAdClose(string paras);

    public delegate void delpurchaseCallBack(string paras);
    public delegate void delgetProductPriceCallBack(string retstr);
    public delegate void delIap(string paras);

    public delegate void delStartReloaBanner(string tag);

    public delegate void testFuncCallback(string pTestData);
}
