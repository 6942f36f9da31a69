// Not a Unity type: the engine stand-in's frame loop. The start program and the tests call
// FramePump.Tick to run one frame: time advances, then FixedUpdate (each step followed by the
// trigger check, Physics), Start, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines,
// pending Destroy calls and scene loads run, in Unity's order.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class FramePump
    {
        internal enum Phase { Update, EndOfFrame }

        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<(Object target, float due)> _pendingDestroy = new List<(Object, float)>();
        internal static readonly List<System.Action> endOfFrameActions = new List<System.Action>();

        /// <summary>Runs one engine frame that lasts deltaTime seconds of unscaled time.</summary>
        public static void Tick(float deltaTime = 1f / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                ForEachActive(mb => mb.CallMessage("FixedUpdate", null));
                Physics.CheckTriggers();
            }
            ForEachActive(mb =>
            {
                if (mb.started) return;
                mb.started = true;
                mb.CallMessage("Start", null);
            });
            ForEachActive(mb => { if (mb.started) mb.CallMessage("Update", null); });
            ForEachActive(mb => mb.RunInvokes());
            ForEachActive(mb => mb.RunCoroutines(Phase.Update));
            ForEachActive(mb => { if (mb.started) mb.CallMessage("LateUpdate", null); });
            ForEachActive(mb => mb.RunCoroutines(Phase.EndOfFrame));

            foreach (var pending in _pendingDestroy.ToArray())
            {
                if (pending.due > Time.time) continue;
                _pendingDestroy.Remove(pending);
                pending.target.DestroyNow();
            }
            foreach (System.Action action in endOfFrameActions.ToArray())
            {
                endOfFrameActions.Remove(action);
                action();
            }
        }

        static void ForEachActive(System.Action<MonoBehaviour> action)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb.destroyed || !mb.isActiveAndEnabled) continue;
                action(mb);
            }
            _behaviours.RemoveAll(mb => mb.destroyed);
        }

        internal static void Register(GameObject go) { _objects.Add(go); }

        internal static void Unregister(GameObject go) { _objects.Remove(go); }

        internal static void Track(MonoBehaviour mb) { _behaviours.Add(mb); }

        internal static GameObject[] LiveObjects() { return _objects.ToArray(); }

        internal static void ScheduleDestroy(Object target, float delay) { _pendingDestroy.Add((target, Time.time + delay)); }

        // Calls a message on every live behaviour, as Unity does for OnApplicationQuit and the like.
        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
                if (!mb.destroyed) mb.CallMessage(message, null);
        }
    }
}
