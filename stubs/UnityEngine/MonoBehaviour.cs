// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (the script base: its Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy are found by name, any access level; Invoke,
// CancelInvoke, StartCoroutine), Coroutine and WaitForSeconds. The scheduling itself is in
// EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Started;

        /// <summary>Calls the parameterless method of that name after time seconds of frame time.</summary>
        public void Invoke(string methodName, float time)
        {
            MethodInfo m = Reflect.FindNoArg(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            EngineLoop.AddInvoke(this, methodName, m, time);
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvokes(this, methodName);
        }

        /// <summary>
        /// Runs the routine now up to its first yield, then each frame: `yield return null` waits a
        /// frame, a WaitForSeconds waits that long, an IEnumerator or Coroutine waits for it to end.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (m_Destroyed || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + GetName() + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            EngineLoop.StartCoroutine(c);
            return c;
        }

        internal override void EngineAwake()
        {
            CallMessage("Awake");
        }

        internal override void EngineOnEnable()
        {
            CallMessage("OnEnable");
        }

        internal override void EngineOnDisable()
        {
            CallMessage("OnDisable");
        }

        internal override void EngineOnDestroy()
        {
            CallMessage("OnDestroy");
        }

        internal void EngineStart()
        {
            MethodInfo m = Reflect.FindNoArg(GetType(), "Start");
            if (m == null)
            {
                return;
            }
            object result = EngineLoop.Call(this, m, null);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !m_Destroyed && m_GameObject.activeInHierarchy)
            {
                StartCoroutine(routine);
            }
        }

        internal void CallMessage(string name)
        {
            MethodInfo m = Reflect.FindNoArg(GetType(), name);
            if (m != null)
            {
                EngineLoop.Call(this, m, null);
            }
        }
    }

    /// <summary>A running routine started by MonoBehaviour.StartCoroutine.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal Coroutine m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }
    }

    /// <summary>`yield return new WaitForSeconds(s)` resumes the coroutine after s seconds of frame time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }
}
