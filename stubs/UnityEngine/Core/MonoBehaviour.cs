// Plain stand-in for Unity's MonoBehaviour (stubs/UnityEngine): message methods by reflection, coroutines, InvokeRepeating.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private static readonly ConcurrentDictionary<(Type, string), MethodInfo> _messages = new ConcurrentDictionary<(Type, string), MethodInfo>();
        internal bool _awoken;
        internal bool _started;
        internal bool _onEnabled;
        private bool _tornDown;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("StartCoroutine: routine is null");
            }
            if (_destroyed || !_go._inScene || !_go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            StandIn.AddCoroutine(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopCoroutine(IEnumerator routine) => StandIn.StopCoroutines(this, routine);

        public void StopAllCoroutines() => StandIn.StopCoroutines(this, null);

        /// <summary>Calls the named method after time seconds, then every repeatRate seconds (once when repeatRate is 0).</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // A method that cannot be found throws MissingMethodException here at once, whereas
            // Unity does not throw and instead logs an error that the method couldn't be called.
            MethodInfo method = FindMessage(GetType(), methodName)
                ?? throw new MissingMethodException(GetType().FullName, methodName);
            StandIn.AddInvoke(this, method, time, repeatRate);
        }

        /// <summary>The most-derived parameterless instance method of that name below MonoBehaviour.</summary>
        internal static MethodInfo FindMessage(Type type, string message) =>
            _messages.GetOrAdd((type, message), key =>
            {
                for (Type t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(key.Item2, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m != null && !m.IsAbstract)
                    {
                        return m;
                    }
                }
                return null;
            });

        internal object Send(string message) => Call(FindMessage(GetType(), message));

        internal object Call(MethodInfo method, object[] arguments = null)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(this, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, this);
                return null;
            }
        }

        /// <summary>Awake once, then OnEnable when enabled and active.</summary>
        internal void Wake()
        {
            if (!_awoken && !_destroyed)
            {
                _awoken = true;
                StandIn.AddBehaviour(this);
                Send("Awake");
            }
            if (_enabled && !_onEnabled && !_destroyed && _go.activeInHierarchy)
            {
                _onEnabled = true;
                Send("OnEnable");
            }
        }

        /// <summary>The object left the active hierarchy: OnDisable, and its coroutines stop.</summary>
        internal void Sleep()
        {
            if (_onEnabled)
            {
                _onEnabled = false;
                Send("OnDisable");
            }
            StopAllCoroutines();
        }

        internal void RunStart()
        {
            _started = true;
            if (Send("Start") is IEnumerator routine && !_destroyed)
            {
                StartCoroutine(routine);
            }
        }

        internal void Teardown()
        {
            if (_tornDown)
            {
                return;
            }
            _tornDown = true;
            if (_onEnabled)
            {
                _onEnabled = false;
                Send("OnDisable");
            }
            StopAllCoroutines();
            if (_awoken)
            {
                Send("OnDestroy");
            }
            StandIn.RemoveBehaviour(this);
        }

        internal override void EnabledChanged()
        {
            if (!_awoken || _destroyed || !_go.activeInHierarchy)
            {
                return;
            }
            if (_enabled)
            {
                Wake();
            }
            else if (_onEnabled)
            {
                _onEnabled = false;
                Send("OnDisable");
            }
        }
    }
}
