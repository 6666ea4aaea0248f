// Stand-in for UnityEngine.MonoBehaviour: Invoke, coroutines (null, WaitForEndOfFrame, nested); its messages are run by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Any other yielded value, a WaitForSeconds among them, lets the coroutine resume at the next
    /// pass that is not end of frame, as null does. Unity would hold a WaitForSeconds for its whole
    /// duration.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NoCopy] internal List<Coroutine> m_Coroutines = new List<Coroutine>();
        [NoCopy] internal List<InvokeCall> m_Invokes = new List<InvokeCall>();

        public void Invoke(string methodName, float time)
        {
            m_Invokes.Add(new InvokeCall(methodName, Time.time + time, -1f));
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in m_Coroutines.ToArray())
            {
                if (co.m_Root == routine)
                {
                    co.Stop();
                }
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in m_Coroutines.ToArray())
            {
                if (co.m_MethodName == methodName)
                {
                    co.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_Coroutines.ToArray())
            {
                co.Stop();
            }
        }

        // Runs the Invoke'd methods that are due; called by EngineLoop after Update.
        internal void RunInvokes()
        {
            foreach (InvokeCall call in m_Invokes.ToArray())
            {
                if (call.m_Due > Time.time || !m_Invokes.Contains(call))
                {
                    continue;
                }
                if (call.m_Repeat > 0f)
                {
                    call.m_Due += call.m_Repeat;
                }
                else
                {
                    m_Invokes.Remove(call);
                }
                Messages.Send(this, call.m_Method, null);
                if (!live)
                {
                    return;
                }
            }
        }

        internal class InvokeCall
        {
            public string m_Method;
            public float m_Due;
            public float m_Repeat;

            public InvokeCall(string method, float due, float repeat)
            {
                m_Method = method;
                m_Due = due;
                m_Repeat = repeat;
            }
        }
    }

    // A running coroutine: a stack of enumerators and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        // True when the coroutine may resume now.
        internal bool Ready(bool endOfFrame)
        {
            if (m_Done)
            {
                return false;
            }
            if (m_Wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (m_Wait is Coroutine)
            {
                return ((Coroutine)m_Wait).m_Done;
            }
            if (m_Wait is AsyncOperation)
            {
                return ((AsyncOperation)m_Wait).isDone;
            }
            return true;
        }

        // Runs the coroutine to its next yield.
        internal void Step()
        {
            m_Wait = null;
            while (!m_Done && m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (m_Done)
                {
                    return;
                }
                if (!more)
                {
                    m_Stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    m_Stack.Push((IEnumerator)current);
                    continue;
                }
                m_Wait = current;
                if (current is Coroutine && ((Coroutine)current).m_Done)
                {
                    continue;
                }
                return;
            }
            if (!m_Done)
            {
                Stop();
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// In this stub, isDone starts true, so a coroutine waiting on an AsyncOperation resumes at
        /// the next pass. A Unity AsyncOperation reports false until its operation completes.
        /// </summary>
        public bool isDone { get; internal set; } = true;
    }
}
