// Stand-ins for Unity's coroutine types: Coroutine, YieldInstruction and the waits the game's
// scripts yield (null, WaitForSeconds, WaitForEndOfFrame, nested IEnumerator, AsyncOperation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        object _waitingOn;
        float _waitUntil;
        int _waitFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            Root = root;
            _stack.Push(root);
        }

        internal IEnumerator Root { get; }

        internal bool Finished { get; private set; }

        internal void Stop()
        {
            Finished = true;
            _stack.Clear();
        }

        bool Waiting(FramePump.Phase phase)
        {
            switch (_waitingOn)
            {
                case null:
                    return Time.frameCount <= _waitFrame;
                case WaitForSeconds _:
                    return Time.time < _waitUntil;
                case WaitForEndOfFrame _:
                    return phase != FramePump.Phase.EndOfFrame && Time.frameCount <= _waitFrame;
                case Coroutine c:
                    return !c.Finished;
                case AsyncOperation op:
                    return !op.isDone;
                default:
                    return Time.frameCount <= _waitFrame;
            }
        }

        internal void Step(FramePump.Phase phase)
        {
            if (Finished || (_waitFrame != 0 || _waitingOn != null) && Waiting(phase)) return;
            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                // Stopped by its own step (its object was deactivated or destroyed).
                if (Finished) return;
                if (!moved)
                {
                    _stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                _waitingOn = current;
                _waitFrame = Time.frameCount;
                if (current is WaitForSeconds w) _waitUntil = Time.time + w.seconds;
                return;
            }
            Finished = true;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// This stub has no public progress property; Unity's AsyncOperation exposes progress
        /// running from 0 to 1.
        /// </summary>
        internal float progressValue;
        internal bool done;

        public bool isDone { get { return done; } }

        public bool allowSceneActivation { get; set; } = true;
    }
}
