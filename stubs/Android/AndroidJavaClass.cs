// Stand-in for UnityEngine.AndroidJavaClass/AndroidJNI: the phone's native ads/billing/game-services layer; it logs each call and answers as an unpaid store with a rewarded video always ready.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        // For tests only: asked first; a non-null result is the answer and the stand-in's own answer is skipped.
        public static Func<string, object[], object> Override;

        private string m_ClassName;

        public AndroidJavaClass(string className)
        {
            m_ClassName = className;
        }

        /// <summary>
        /// Unlike Unity's AndroidJavaClass, which calls the named static Java method, this calls no
        /// Java: it logs the call and gives Answer's canned reply.
        /// </summary>
        public void CallStatic(string methodName, params object[] args)
        {
            Answer(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            object result = Answer(methodName, args);
            return (ReturnType)Convert.ChangeType(result, typeof(ReturnType));
        }

        /// <summary>
        /// Empty here; Unity's Dispose releases the Java class reference.
        /// </summary>
        public void Dispose()
        {
        }

        private static object Answer(string methodName, object[] args)
        {
            Debug.Log("[android] " + methodName + "(" + string.Join(", ", args.Select(Format)) + ")");
            object result = Override == null ? null : Override(methodName, args);
            if (result != null)
            {
                return result;
            }
            switch (methodName)
            {
                case "purchase":
                    AndroidCallbacks.Send("purchaseCallBack", AndroidCallbacks.UnpaidAnswer((string)args[0]));
                    return 0;
                case "restorePurchase":
                    foreach (string productId in AndroidCallbacks.s_NoneConsumables)
                    {
                        AndroidCallbacks.Send("purchaseCallBack", AndroidCallbacks.UnpaidAnswer(productId));
                    }
                    return 0;
                case "declareNoneConsumableProducts":
                case "declareNoneConsumbleProducts":
                    foreach (string productId in (string[])args[0])
                    {
                        if (!AndroidCallbacks.s_NoneConsumables.Contains(productId))
                        {
                            AndroidCallbacks.s_NoneConsumables.Add(productId);
                        }
                    }
                    return 0;
                case "showIncentivizedVideo":
                    AndroidCallbacks.Send("AwardVideoSuccessCallBack", "");
                    return 0;
                case "ifSucFetchIncentivizedVideo":
                case "isHaveMicrophone":
                case "isPermissionCameraGranted":
                    return 1;
                default:
                    return 0;
            }
        }

        private static string Format(object arg)
        {
            Array array = arg as Array;
            if (array != null)
            {
                return "[" + string.Join(", ", array.Cast<object>()) + "]";
            }
            return arg == null ? "null" : arg.ToString();
        }
    }

    public static class AndroidJNI
    {
        /// <summary>
        /// Returns 0 without attaching any thread to a Java VM, unlike Unity's call.
        /// </summary>
        public static int AttachCurrentThread()
        {
            return 0;
        }
    }
}
