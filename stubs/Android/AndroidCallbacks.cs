// Stand-in for the native layer's UnitySendMessage: queues an answer on the "SDKCallBack" object and sends it there on the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    internal class AndroidCallbacks : MonoBehaviour
    {
        public const string Receiver = "SDKCallBack";

        // The non-consumable products the game declared; restore reports each of them as not paid.
        internal static List<string> s_NoneConsumables = new List<string>();

        [NoCopy] private List<Pending> m_Pending = new List<Pending>();

        private class Pending
        {
            public string m_Method;
            public string m_Message;
            public int m_Frame;
        }

        // Store answer: productId, state (0 = not paid), currency code, local price, order id, signature.
        internal static string UnpaidAnswer(string productId)
        {
            return string.Join(":::::", productId, "0", "-", "-", "-", "-");
        }

        internal static void Send(string methodName, string message)
        {
            GameObject receiver = GameObject.Find(Receiver);
            if (receiver == null)
            {
                Debug.LogWarning("[android] no object " + Receiver + " for " + methodName);
                return;
            }
            AndroidCallbacks queue = receiver.GetComponent<AndroidCallbacks>();
            if (queue == null)
            {
                queue = receiver.AddComponent<AndroidCallbacks>();
            }
            queue.m_Pending.Add(new Pending { m_Method = methodName, m_Message = message, m_Frame = Time.frameCount });
        }

        void Update()
        {
            while (m_Pending.Count > 0 && m_Pending[0].m_Frame < Time.frameCount)
            {
                Pending pending = m_Pending[0];
                m_Pending.RemoveAt(0);
                gameObject.SendMessage(pending.m_Method, pending.m_Message);
            }
        }
    }
}
