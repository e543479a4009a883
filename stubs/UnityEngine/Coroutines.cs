// Stands in for the Unity engine: coroutines and the yield instructions (WaitForSeconds, Coroutine, CustomYieldInstruction, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>Yielded from a coroutine it waits while keepWaiting (it is an IEnumerator, as in Unity).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>
    /// Only isDone is kept, set by Finish; Unity's AsyncOperation also has progress, priority,
    /// allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        internal void Finish() => isDone = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal float m_Until = -1;
        internal int m_Frame;
        internal object m_WaitOn;
    }

    static class Coroutines
    {
        internal static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            co.m_Stack.Push(routine);
            Step(co);
            if (!co.m_Done) s_All.Add(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_All) if (co.m_Owner == (object)owner && (routine == null || co.m_Routine == routine)) co.m_Done = true;
        }

        /// <summary>Runs the coroutine to its next yield; nested IEnumerators run to their end first.</summary>
        static void Step(Coroutine co)
        {
            co.m_Until = -1; co.m_WaitOn = null;
            while (true)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
                    continue;
                }
                var y = top.Current;
                co.m_Frame = Time.frameCount;
                switch (y)
                {
                    case IEnumerator e: co.m_Stack.Push(e); continue;
                    case WaitForSeconds w: co.m_Until = Time.time + w.m_Seconds; return;
                    case Coroutine _: case AsyncOperation _: co.m_WaitOn = y; return;
                    default: return; // null, 0 or anything else: the next frame
                }
            }
        }

        internal static void Resume()
        {
            foreach (var co in s_All.ToList())
            {
                if (!co.m_Done && (!Object.Alive(co.m_Owner) || !co.m_Owner.gameObject.activeInHierarchy)) co.m_Done = true;
                if (co.m_Done) { s_All.Remove(co); continue; }
                if (Time.frameCount <= co.m_Frame || co.m_Until >= 0 && Time.time < co.m_Until) continue;
                if (co.m_WaitOn is Coroutine c && !c.m_Done || co.m_WaitOn is AsyncOperation a && !a.isDone) continue;
                Step(co);
                if (co.m_Done) s_All.Remove(co);
            }
        }
    }
}
