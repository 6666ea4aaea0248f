using UnityEngine;

#if UNITY_ANDROID
namespace TallaFen.Tools.IAP
{
    ///
    ///  提供与native层交互的方法类
    ///
    public class IxlatorIAPSDK
    {   

        //广告相关常量
        public const int FLAG_PURCHASE_SUCCESS = 1;
        public const int FLAG_FETCH_PUSHAD_SUCCESS = 1;
        //Properties
        public const int PARAM_PURCHASE_ITEM_TYPE_NORAML = 0;
        public const int PARAM_PURCHASE_ITEM_TYPE_CONSUMPTIVE = 1;
        public const int PARAM_PURCHASE_ITEM_TYPE_SUBSCRIPTION = 2;

        //测试常量
        public const string SEPERATOR_TEST_FUNCTION_PARAMS = "|";
        public const string FUNCTION_NAME_FLURRY = "FLURRY";
        public const string FUNCTION_NAME_IRATE = "IRATE";

        //分享常量
        private const string TWITTER_URL = "http://twitter.com/tallafens";
        private const string FEEDBACK_EMAIL = "feedback@support.example";
        private const string FEEDBACK_SUBJECT = "Feedback";

        private const string FEEDBACK_CONTENT_START = "mailto:";
        private const string FEEDBACK_CONTENT_CONNECTOR = "?subject=";

		private const int PUSH_ADS_LINK_ADDRESS_DEFAULT = 2;

        //参数常量
        public const int CALLBACK_TYPE_NOT_DEFINED = 0;
        public const int CALLBACK_TYPE_FETCH_PRICE = 1;
        public const int CALLBACK_TYPE_PURCHASE = 2;
        public const int CALLBACK_TYPE_AUDIO_START = 3;
        public const int CALLBACK_TYPE_AUDIO_FINISHED = 4;
        public const int CALLBACK_TYPE_NATIVE_TEST_FUNCTION = 5;
        public const int CALLBACK_TYPE_ADS_SHOW = 6;
        public const int CALLBACK_TYPE_ADS_HIDE = 7;
        public const int CALLBACK_TYPE_PUSHADS_START = 9;
        public const int CALLBACK_TYPE_PUSHADS_CLOSED = 8;
        public const int CALLBACK_TYPE_REWARDADS_FINISHED = 10;
        public const int CALLBACK_TYPE_REWARDADS_INTERRUPT = 11;
        public const int CALLBACK_TYPE_PUSHADS_ClICK = 12;
        public const int CALLBACK_TYPE_APPWALL_ClICK = 13;
        public const int CALLBACK_TYPE_APPWALL_CLOSE = 14;
        public const int CALLBACK_TYPE_APPWALL_EXITAPPLICATION = 15; //广告墙拉起 退出应用 相对与点击应用图标就会直接退出应用 

        //Banner位置
        public const int BANNER_POS_BOTTOM = 0;
        public const int BANNER_POS_TOP = 1;

        ///
        ///   native    call     unity 回调函数类型    这种回调函数类型 是指 在unity 层通过插件 给 native 层 回调函数地址  让 native 层调用
        ///

        static AndroidJavaClass androidClass = null;
        static AndroidJavaClass getAndroidJavaClass()
        {
            if (Application.platform == RuntimePlatform.Android)
            {  
                AndroidJNI.AttachCurrentThread();
                if (androidClass == null)
                {
                    androidClass = new AndroidJavaClass("com.telbetor.screamhero.UnityPlayerActivity");
                }
                return androidClass; 
            }
            return null;
            
        } 

        //Setup methods 

        //UNity 设置 回调函数
        public static void subscribeUnityCallBackFunctions(int callbackindex, string gameobjectname, string metholdname)
        {
            try
            {  
                getAndroidJavaClass().CallStatic("subscribeUnityCallBackFunctions", callbackindex, gameobjectname, metholdname);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.subscribeUnityCallBackFunctions:" + e.Message);
            }
            
        }

        //Ad methods  
 
        ///<summary>  广告相关广告相关   
        /// Inits the ad.
        ///</summary>
        public static void initBannerAndInterstitial(int bannerPosition = IxlatorIAPSDK.BANNER_POS_BOTTOM)
        {
            getAndroidJavaClass().CallStatic("initBannerAndInterstitial", bannerPosition);
        }
        

        ///<summary>
        /// Shows the ad.
        ///</summary>
        public static void showBanner()
        {
            getAndroidJavaClass().CallStatic("showBanner");
        }
 
        ///<summary>
        /// Hides the ad.
        ///</summary>
        public static void hideBanner()
        {
            //不实现隐藏 只能删除广告  
            DestroyBanner();
        }
        
 
        public static void LoadBanner()
        {
            getAndroidJavaClass().CallStatic("LoadBanner");
        }
 
        public static void DestroyBanner()
        {
            getAndroidJavaClass().CallStatic("DestroyBanner");
        }

        public static bool ifSucFetchBigAd()
        {
            int result = getAndroidJavaClass().CallStatic<int>("ifSucFetchBigAd");
            if (result == IxlatorIAPSDK.FLAG_FETCH_PUSHAD_SUCCESS)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void addBigAd()
        {
        }

        public static void showBigAd()
        {
            getAndroidJavaClass().CallStatic("showBigAd");
        }

        public static void hideBigAd()
        {
            getAndroidJavaClass().CallStatic("hideBigAd");
        }
        
        public static void removeBanner()
        {
            getAndroidJavaClass().CallStatic("removeBanner");
        }
        
        ///<summary>  打开商店
        /// 
        ///</summary>
        public static void openStore()
        {
           getAndroidJavaClass().CallStatic("openStore");
        }

        //for rewardedvideo
        public static void fetchIncentivizedVideo()
        {
            getAndroidJavaClass().CallStatic("fetchIncentivizedVideo");
        }
 
        public static bool ifSucFetchIncentivizedVideo()
        {
            int result = getAndroidJavaClass().CallStatic<int>("ifSucFetchIncentivizedVideo");
            if (result == IxlatorIAPSDK.FLAG_FETCH_PUSHAD_SUCCESS)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
 
        public static void showIncentivizedVideo()
        {
            Single<Global>.m_Instance.mGameMain.PauseProcess();
            Single<Global>.m_Instance.mGameMain.StopMicrophone();
            TelbetorPromo.PauseMicrophone();
            getAndroidJavaClass().CallStatic("showIncentivizedVideo");
        }


        ///<summary>  全屏短视频
        /// 
        ///</summary>
        //for normalrewardedvideo
        public static void fetchNormalVideo()
        {
            getAndroidJavaClass().CallStatic("fetchNormalVideo");
        }
 
        public static bool ifSucFetchNormalVideo()
        {
            int result = getAndroidJavaClass().CallStatic<int>("ifSucFetchNormalVideo");
            if (result == IxlatorIAPSDK.FLAG_FETCH_PUSHAD_SUCCESS)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void showNormalVideo()
        {
            getAndroidJavaClass().CallStatic("showNormalVideo");
        }

        ///<summary>  土豪广告的相应回调  
        /// Sets the pushad call back.
        /// 回调包括：广告被关闭回调接口  与 广告是否显示成功的回调接口
        ///</summary>
        public static void setPushADCallBack(string gameObjectName, delpushadcloseCallBack pushadclosefunc, delpushadshowCallBack showadfunc)
        {
            try
            {
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_PUSHADS_CLOSED, gameObjectName, pushadclosefunc.Method.Name);
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_PUSHADS_START, gameObjectName, showadfunc.Method.Name);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.setPushADCallBack:" + e.Message);
            }
        }

        public static void setPushADCallBackEx(string gameObjectName, delpushadcloseCallBack pushadclosefunc, delpushadshowCallBack showadfunc, delpushadclclickCallBack clickpushadfunc)
        {
            try
            {
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_PUSHADS_CLOSED, gameObjectName, pushadclosefunc.Method.Name);
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_PUSHADS_START, gameObjectName, showadfunc.Method.Name);
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_PUSHADS_ClICK, gameObjectName, clickpushadfunc.Method.Name);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.setPushADCallBackEx:" + e.Message);
            }
        }

        //播放广告
        public static void setAdShowAndHideCallBack(string gameObjectName, delshowAdCallBack showadfunc, delcloseAdCallBack closeadfunc)
        {
            try
            {
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_ADS_SHOW, gameObjectName, showadfunc.Method.Name);
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_ADS_HIDE, gameObjectName, closeadfunc.Method.Name);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.setAdShowAndHideCallBack:" + e.Message);
            }
        }

        //播放语音
        public static void setAudioCallBack(string gameObjectName, delstartAudioCallBack startaudiofunc, delfinishAudioCallBack finishaudiofunc)
        {
            try
            {
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_AUDIO_START, gameObjectName, startaudiofunc.Method.Name);
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_AUDIO_FINISHED, gameObjectName, finishaudiofunc.Method.Name);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.setAudioCallBack:" + e.Message);
            }
        }

        public static void setIncentivizedVedioCallBack(string gameObjectName, delfinshRewardedVedioCallBack finishivfunc, delnotfinshRewardedVedioCallBack notfinishivfunc)
        {
            try
            {
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_REWARDADS_FINISHED, gameObjectName, finishivfunc.Method.Name);
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_REWARDADS_INTERRUPT, gameObjectName, notfinishivfunc.Method.Name);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.setIncentivizedVedioCallBack:" + e.Message);
            }
        }

        //广告墙相关回调
        public static void setAppWallCallBack(string gameObjectName, delAppWallClickCallBack clickfunc, delAppWallCloseCallBack closefunc)
        {
            try
            {
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_APPWALL_ClICK, gameObjectName, clickfunc.Method.Name);
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_APPWALL_CLOSE, gameObjectName, closefunc.Method.Name);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.setAppWallCallBack:" + e.Message);
            }
        }

        public static void setAppWallExitApplicaitonCallBack(string gameObjectName, delAppWallExitApplicationCallBack exitfunc)
        {
            try
            {
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_APPWALL_EXITAPPLICATION, gameObjectName, exitfunc.Method.Name);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.setAppWallExitApplicationCallBack:" + e.Message);
            }
        }

        //排行榜相关
        public static void authenticateLocalPlayer()
        {
            getAndroidJavaClass().CallStatic("authenticateLocalPlayer");
        }

        public static void submitScoreToCatagory(int score, string chcat)
        {
            getAndroidJavaClass().CallStatic("submitScoreToCatagory", score, chcat);
        }

        public static void showLeaderboard(string chcat)
        {
            getAndroidJavaClass().CallStatic("showLeaderboard", chcat);
        }

        public static void showGameCenter()
        {
            getAndroidJavaClass().CallStatic("showGameCenter");
        }

        public static void reportAchievement(string identifier, int percentComplete, int showCompletionBanner)
        {
            getAndroidJavaClass().CallStatic("reportAchievement", identifier);
        }

        public static void resetAchievements()
        {
        }

        public static void reportCachedAchievements()
        {
        }

        public static void saveCachedAchievements()
        {
        }

        public static void showAchievements()
        {
            getAndroidJavaClass().CallStatic("showAchievements");
        }

        //内购相关
        public static bool purchase(string objid, int itemType = IxlatorIAPSDK.PARAM_PURCHASE_ITEM_TYPE_CONSUMPTIVE)
        {
            int result = getAndroidJavaClass().CallStatic<int>("purchase", objid, itemType);
            if (result == IxlatorIAPSDK.FLAG_PURCHASE_SUCCESS)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void getAllProductsInfo(System.IntPtr[] iapnames, int iapcount)
        {
            Debug.Log("11111111111111111111111111111getAllProductsInfo111111");
            string[] myiapnames = new string[iapcount];
            for (int i = 0; i < iapcount; i++)
            {
                myiapnames[i] = System.Runtime.InteropServices.Marshal.PtrToStringAuto(iapnames[i]);
            }
            getAndroidJavaClass().CallStatic("getAllProductsInfo", myiapnames, iapcount);
        }

        #region 恢复非消费型产品
        public static void restorePurchase()
        {
            getAndroidJavaClass().CallStatic("restorePurchase");
        }
        #endregion

        #region 初始化回调函数
        public static void setPurchaseSuccCallBack_IOS(string gameObjectName, delpurchaseCallBack purchasefunc, delgetProductPriceCallBack getpricefunc)
        {
            try
            {
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.setPurchaseSuccCallBack:" + e.Message);
            }
        }


        public static void setPurchaseSuccCallBack_android(string gameObjectName, string purchasefunc_name, string getpricefunc_name)
        {
            try
            {
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_PURCHASE, gameObjectName, purchasefunc_name);
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_FETCH_PRICE, gameObjectName, getpricefunc_name);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.setPurchaseSuccCallBack:" + e.Message);
            }
        }
        #endregion

        //娱乐相关

        #region 评分
        public static void showRateApp(string sname, string sid)
        {
            getAndroidJavaClass().CallStatic("showRateApp", sname, sid);
        }
        #endregion

        #region 应用内点赞
        public static void dianZan()
        {
            getAndroidJavaClass().CallStatic("dianZan");
        }
        #endregion

        #region TWITTER跳转 twitter profile页面
        public static void twitterFollow()
        {
            try
            {
                Application.OpenURL(TWITTER_URL);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.twitterFollow:" + e.Message);
            }
        }
        #endregion

        #region 调起邮件
        public static void emailTo(string address = FEEDBACK_EMAIL, string subject = FEEDBACK_SUBJECT)
        {
            string emailAddress = FEEDBACK_CONTENT_START + address + FEEDBACK_CONTENT_CONNECTOR;

            string content = emailAddress + WWW.EscapeURL(subject, System.Text.Encoding.UTF8);
            try
            {
                Application.OpenURL(content);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.emailTo:" + e.Message);
            }
        }
        #endregion

        #region 分享
        public static void shareApp(string stext, string img, string sname, string sid)
        {
            getAndroidJavaClass().CallStatic("shareApp", stext, img, sname, sid);
        }
        #endregion
        //测试相关
        #region 调用native测试函数
        public static void setTestFunc2(string pTestData)
        {
            getAndroidJavaClass().CallStatic("setTestFunc2", pTestData);
        }
        #endregion

        #region Unity接收测试回调函数
        public static void setTestFuncCallBack(string gameObjectName, testFuncCallback pTestCallback)
        {
            try
            {
                subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_NOT_DEFINED, gameObjectName, pTestCallback.Method.Name);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.setTestFuncCallBack:" + e.Message);
            }
        }
        #endregion

        #region 展示IRATE面板
        public static void showIRate()
        {
            try
            {
                setTestFunc2(FUNCTION_NAME_IRATE);
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.showIRate:" + e.Message);
            }
        }
       
        
        #endregion

        #region 土豪广告的自有实现
        public static void addPushAd(string pAppName, int pLinkAddress = PUSH_ADS_LINK_ADDRESS_DEFAULT)
        {
            getAndroidJavaClass().CallStatic("addPushAd", pAppName, pLinkAddress);
        }

        public static bool ifSucFetchPushAd()
        {
            int result = getAndroidJavaClass().CallStatic<int>("ifSucFetchPushAd");
            return result == FLAG_FETCH_PUSHAD_SUCCESS ? true : false;
        }


        public static void fetchPushAd(string pAppName, int pLinkAddress)
        {
            getAndroidJavaClass().CallStatic("fetchPushAd", pAppName, pLinkAddress);
        }

        public static void showPushAd()
        {
            getAndroidJavaClass().CallStatic("showPushAd");
        }

        #endregion

        #region 声明非消费型项目
        public static void declareNoneConsumableProducts(string[] itemNames)
        {
            if (null == itemNames)
            {
                return;
            }
            getAndroidJavaClass().CallStatic("declareNoneConsumableProducts", itemNames, itemNames.Length);
        }
        #endregion

        #region 社交链接
        public static void faceBook(string sName, string sID)
        {
            getAndroidJavaClass().CallStatic("faceBook", sName, sID);
        }

        public static void instagram(string sName)
        {
            getAndroidJavaClass().CallStatic("instagram", sName);
        }

        public static void twitter(string sName)
        {
            getAndroidJavaClass().CallStatic("twitter", sName);
        }

        //外链分享
        public static void shareAppFacebook(string stext, string img, string sname, string sid)
        {
            getAndroidJavaClass().CallStatic("shareAppFacebook", stext, img, sname, sid);
        }

        public static void shareAppTwitter(string stext, string img, string sname, string sid)
        {
            getAndroidJavaClass().CallStatic("shareAppTwitter", stext, img, sname, sid);
        }

        public static void shareAppInstagram(string stext, string img, string sname, string sid)
        {
            getAndroidJavaClass().CallStatic("shareAppInstagram", stext, img, sname, sid);
        }
        #endregion

        #region GameAnalytics
        public static void gameAnalyticsChargeSuccess(string sName)
        {
        }

        public static void gameAnalyticsMissionBegin(string sName)
        {
        }

        public static void gameAnalyticsMissionComplete(string sName)
        {
        }

        public static void gameAnalyticsMissionFailed(string sName, string sCause)
        {
        }

        public static void gameAnalyticsEvent(string sName)
        {
        }
        #endregion

        #region 应用墙调用
        /// <summary>
        /// 应用墙挪过来使用
        /// </summary>
        public static bool isSucFetchAppWall()
        {
            int result = getAndroidJavaClass().CallStatic<int>("isSucFetchAppWall");

            if (result == IxlatorIAPSDK.FLAG_FETCH_PUSHAD_SUCCESS)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void showExitAppWall()
        {
            getAndroidJavaClass().CallStatic("showExitAppWall");
        }

        public static void showAppWall()
        {
            getAndroidJavaClass().CallStatic("showAppWall");
        }
        #endregion

        #region  测试 FB测试广告  
        // for Test Facebook Ads  
        public static void showFacebookTestBanner(string sHashID)
        {
            getAndroidJavaClass().CallStatic("showFacebookTestBanner", sHashID);
        } 
        #endregion

        #region 本地推送
        public static void StartLocalPush()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJNI.AttachCurrentThread();
                Debug.Log("test_unity_2");
                AndroidJavaClass ajclass = new AndroidJavaClass("com.ixlator.mazefever.UnityPlayerActivity");
                ajclass.CallStatic("LocalPush");
            }
        }

        #endregion

        #region 原生Banner相关废弃函数
        public static bool isIphone()
        {
            return false;
        }

        public static int ifSucFetchNativeBanner()
        {
            return 1;
        }

        public static void showNativeBanner()
        {
            return;
        }

        public static void hideNativeBanner()
        {
            return;
        }
        #endregion
        
        
        #region 麦克风访问权限
        public static int isHaveMicrophone()
        {
            return getAndroidJavaClass().CallStatic<int>("isHaveMicrophone");
        }

        public static void requestMicrophone()
        {
            getAndroidJavaClass().CallStatic("requestMicrophone");
        }
        #endregion
        #region TelbeTor wall 
        public static void TelbeTorShowPromotion()
        {
            getAndroidJavaClass().CallStatic("ShowPromotion");
        }
        #endregion
        #region TelbetorSquare
        public static void TelbeTorFetchSquare()
        {
            getAndroidJavaClass().CallStatic("FetchSquare");
        }
        public static void TelbeTorShowSquare()
        {
            getAndroidJavaClass().CallStatic("ShowSquare");
        }
        public static void TelbeTorRemoveSquare()
        {
            getAndroidJavaClass().CallStatic("RemoveSquare");
        }
        #endregion

        #region Reload Banner
        public static void ReloadBanner()
        {
            getAndroidJavaClass().CallStatic("ReloadBanner");
        } 
        #endregion

        #region 摄像机权限 公用节
        public static void requestCamera()
        {
            getAndroidJavaClass().CallStatic("requestCamera");
        }

        public static int isPermissionCameraGranted()
        {
            return getAndroidJavaClass().CallStatic<int>("isPermissionCameraGranted");
        }
        #endregion
        #region 【ScreamGoHero】GameAnalytics统计

        public static void ScreamGoHero_gameAnalyticsMissionBegin(string strMissionID)
        {
            getAndroidJavaClass().CallStatic("gameAnalyticsMissionBegin_1", strMissionID);  //missionID
        }

        public static void ScreamGoHero_gameAnalyticsMissionComplete(string strMissionID, string value)
        {
            getAndroidJavaClass().CallStatic("gameAnalyticsMissionComplete_1", strMissionID, value);
        }

        #endregion
        #region 购买相关接口
        public static void ScreamGoHero_purchase(string iapid, int type)
        {
            getAndroidJavaClass().CallStatic<int>("purchase", iapid, type);
        }

        public static void ScreamGoHero_setcallBack(string gameObjectName, delpurchaseCallBack purchasefunc, delgetProductPriceCallBack getpricefunc)
        {
            try
            {
            }
            catch (System.Exception e)
            {
                Debug.Log("Error when IxlatorIAPSDK.setPurchaseSuccCallBack:" + e.Message);
            }
        }

        public static void ScreamGoHero_getAllProductsInfo(System.IntPtr[] iapnames, int iapcount)
        {
            string[] myiapnames = new string[iapcount];
            for (int i = 0; i < iapcount; i++)
            {
                myiapnames[i] = System.Runtime.InteropServices.Marshal.PtrToStringAuto(iapnames[i]);
            }
            getAndroidJavaClass().CallStatic("getAllProductsInfo", myiapnames, iapcount);
        }

        public static void ScreamGoHero_Declare(string[] noconiapnames)
        {
            getAndroidJavaClass().CallStatic("declareNoneConsumbleProducts", noconiapnames, noconiapnames.Length);
        }

        public static void ScreamGoHero_Restore()
        {
        }

        #endregion
    }
}
#endif
