// Stand-in for UnityEngine.MonoBehaviour: the script lifecycle (Awake, OnEnable, Start, Update,
// LateUpdate, FixedUpdate, OnDisable, OnDestroy), coroutines and Invoke, driven by FramePump.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnabledCalled;
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal List<InvokeEntry> invokes = new List<InvokeEntry>();

        internal class InvokeEntry
        {
            public string method;
            public float due;
            public float repeat;
        }

        internal void ResetRuntimeState()
        {
            awoken = false;
            started = false;
            onEnabledCalled = false;
            destroyed = false;
            coroutines = new List<Coroutine>();
            invokes = new List<InvokeEntry>();
        }

        internal void OnBecameActive()
        {
            if (destroyed) return;
            if (!awoken)
            {
                awoken = true;
                FramePump.Track(this);
                CallMessage("Awake", null);
            }
            if (enabled && !onEnabledCalled && gameObject.activeInHierarchy && !destroyed)
            {
                onEnabledCalled = true;
                CallMessage("OnEnable", null);
            }
        }

        internal void OnBecameInactive()
        {
            if (!onEnabledCalled) return;
            onEnabledCalled = false;
            CallMessage("OnDisable", null);
            StopAllCoroutines();
        }

        internal override void OnEnabledChanged()
        {
            if (!awoken || gameObject == null || !gameObject.activeInHierarchy) return;
            if (enabled) OnBecameActive();
            else if (onEnabledCalled)
            {
                onEnabledCalled = false;
                CallMessage("OnDisable", null);
            }
        }

        internal void OnDestroyed(bool wasActive)
        {
            if (destroyed) return;
            if (onEnabledCalled)
            {
                onEnabledCalled = false;
                CallMessage("OnDisable", null);
            }
            if (awoken) CallMessage("OnDestroy", null);
            StopAllCoroutines();
            invokes.Clear();
        }

        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name)
        {
            lock (_methods)
            {
                if (_methods.TryGetValue((type, name), out MethodInfo cached)) return cached;
                MethodInfo found = null;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.GetParameters().Length > 1) continue;
                        if (found == null || m.GetParameters().Length == 0) found = m;
                    }
                }
                _methods[(type, name)] = found;
                return found;
            }
        }

        internal void CallMessage(string name, object arg)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null) return;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object result = m.Invoke(this, ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
                if (result is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, this);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step(FramePump.Phase.Update);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            return m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.Stop();
            coroutines.Remove(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Root == routine) StopCoroutine(c);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines) c.Stop();
            coroutines.Clear();
        }

        /// <summary>
        /// When it falls due, a method name that is not found is skipped silently; Unity logs an
        /// error that the method couldn't be called.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            invokes.Add(new InvokeEntry { method = methodName, due = Time.time + time, repeat = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new InvokeEntry { method = methodName, due = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }

        // Runs the Invoke calls that are due.
        internal void RunInvokes()
        {
            if (invokes.Count == 0) return;
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (entry.due > Time.time || !invokes.Contains(entry)) continue;
                if (entry.repeat > 0f) entry.due += entry.repeat;
                else invokes.Remove(entry);
                CallMessage(entry.method, null);
                if (destroyed) return;
            }
        }

        internal void RunCoroutines(FramePump.Phase phase)
        {
            if (coroutines.Count == 0) return;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (destroyed || !gameObject.activeInHierarchy) return;
                if (!c.Finished) c.Step(phase);
                if (c.Finished) coroutines.Remove(c);
            }
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
