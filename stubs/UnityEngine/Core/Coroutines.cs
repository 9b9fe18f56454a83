// Plain stand-in for Unity's coroutines and yield instructions (stubs/UnityEngine), driven by StandIn.Step.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Run as a nested coroutine: waits (one frame at a time) while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _until;

        public WaitForSecondsRealtime(float time) => _until = Time.realtimeSinceStartup + time;

        public override bool keepWaiting => Time.realtimeSinceStartup < _until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate) => _predicate = predicate;

        public override bool keepWaiting => !_predicate();
    }

    /// <summary>
    /// Unity's AsyncOperation also exposes progress, priority, allowSceneActivation and a completed
    /// event, while this stub offers only isDone.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private readonly int _doneFrame = Time.frameCount + 1;

        /// <summary>Done from the next frame on.</summary>
        public bool isDone => Time.frameCount >= _doneFrame;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset) => this.asset = asset;

        public Object asset { get; }
    }

    /// <summary>A running coroutine: a stack of enumerators (nested IEnumerator yields run inline) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private readonly List<Coroutine> _waiters = new List<Coroutine>();
        private object _wait;
        private int _yieldFrame;
        private float _until;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            _stack.Push(routine);
        }

        internal bool WaitsForEndOfFrame => _wait is WaitForEndOfFrame;

        /// <summary>Whether the regular (after Update) pass may resume it now.</summary>
        internal bool Ready
        {
            get
            {
                if (Done || _wait is WaitForEndOfFrame || Time.frameCount <= _yieldFrame && !(_wait is Coroutine))
                {
                    return false;
                }
                return _wait switch
                {
                    WaitForSeconds _ => Time.time >= _until,
                    Coroutine c => c.Done,
                    AsyncOperation op => op.isDone,
                    _ => true
                };
            }
        }

        internal void Stop()
        {
            Done = true;
            _stack.Clear();
        }

        /// <summary>Runs the coroutine until its next yield that has to wait.</summary>
        internal void Advance()
        {
            while (!Done)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, Owner);
                    moved = false;
                }
                if (Done)
                {
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                if (current is Coroutine child && child != this)
                {
                    if (child.Done)
                    {
                        continue;
                    }
                    child._waiters.Add(this);
                }
                _wait = current;
                _yieldFrame = Time.frameCount;
                if (current is WaitForSeconds w)
                {
                    _until = Time.time + w.Seconds;
                }
                return;
            }
        }

        private void Finish()
        {
            Done = true;
            foreach (Coroutine waiter in _waiters.ToArray())
            {
                if (!waiter.Done && ReferenceEquals(waiter._wait, this))
                {
                    waiter.Advance();
                }
            }
            _waiters.Clear();
        }
    }
}
