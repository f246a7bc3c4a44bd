// Stand-in for the engine's coroutine scheduler and Invoke timers (replacement for the Unity engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static void Clear()
        {
            s_All.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.m_GameObject == null || !owner.m_GameObject.m_LiveActive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_Root = routine };
            co.m_Stack.Push(routine);
            owner.m_Coroutines.Add(co);
            s_All.Add(co);
            Advance(co);
            return co;
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            co.m_Owner.m_Coroutines.Remove(co);
            s_All.Remove(co);
        }

        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                co.m_YieldFrame = Time.frameCount;
                if (current is WaitForEndOfFrame)
                {
                    co.m_WaitKind = 1;
                }
                else if (current is WaitForSeconds ws)
                {
                    co.m_WaitKind = 2;
                    co.m_ResumeTime = Time.time + ws.m_Seconds;
                }
                else if (current is Coroutine other)
                {
                    co.m_WaitKind = 3;
                    co.m_WaitFor = other;
                }
                else if (current is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                else
                {
                    // Any other yielded value, null included, waits one frame. Unity instead
                    // resumes after a WaitForFixedUpdate only once the next FixedUpdate has run,
                    // and after an AsyncOperation only once it is done.
                    co.m_WaitKind = 0;
                }
                return;
            }
        }

        // endOfFrame: resume the ones waiting for WaitForEndOfFrame; otherwise the frame's other waits.
        internal static void Tick(bool endOfFrame)
        {
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Done)
                {
                    continue;
                }
                if (co.m_Owner.m_Destroyed || co.m_Owner.m_GameObject == null || !co.m_Owner.m_GameObject.m_LiveActive)
                {
                    Finish(co);
                    continue;
                }
                bool ready;
                if (endOfFrame)
                {
                    ready = co.m_WaitKind == 1;
                }
                else
                {
                    switch (co.m_WaitKind)
                    {
                        case 0: ready = co.m_YieldFrame < Time.frameCount; break;
                        case 2: ready = Time.time >= co.m_ResumeTime; break;
                        case 3: ready = co.m_WaitFor == null || co.m_WaitFor.m_Done; break;
                        default: ready = false; break;
                    }
                }
                if (ready)
                {
                    Advance(co);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in owner.m_Coroutines.ToArray())
            {
                if (ReferenceEquals(co.m_Root, routine))
                {
                    Finish(co);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, owner) && !routine.m_Done)
            {
                Finish(routine);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in owner.m_Coroutines.ToArray())
            {
                Finish(co);
            }
        }
    }

    internal static class Invokes
    {
        private sealed class Entry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
            public float Repeat;
        }

        private static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Clear()
        {
            s_Entries.Clear();
        }

        internal static void Add(MonoBehaviour target, string method, float delay, float repeat)
        {
            if (Messages.Find(target.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            s_Entries.Add(new Entry { Target = target, Method = method, Time = UnityEngine.Time.time + Math.Max(0f, delay), Repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour target, string method)
        {
            s_Entries.RemoveAll(e => ReferenceEquals(e.Target, target) && (method == null || e.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return s_Entries.Exists(e => ReferenceEquals(e.Target, target) && (method == null || e.Method == method));
        }

        internal static void Tick()
        {
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.Time > UnityEngine.Time.time || !s_Entries.Contains(e))
                {
                    continue;
                }
                if (e.Target.m_Destroyed)
                {
                    s_Entries.Remove(e);
                    continue;
                }
                if (e.Repeat > 0f)
                {
                    e.Time += e.Repeat;
                }
                else
                {
                    s_Entries.Remove(e);
                }
                Messages.Send(e.Target, e.Method, null, 0);
            }
        }
    }
}
