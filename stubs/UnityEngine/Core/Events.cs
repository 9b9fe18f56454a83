// Plain stand-in for Unity's UnityEvent (stubs/UnityEngine): persistent (prefab) listeners, then runtime listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>Listeners set in a prefab: a method name on a target object, with an optional fixed argument.</summary>
        internal sealed class PersistentCall
        {
            public Object Target;
            public string Method;
            public bool HasArgument;
            public object Argument;
        }

        internal readonly List<PersistentCall> _persistent = new List<PersistentCall>();
        /// <summary>Replaced, never changed, so Invoke may iterate it while listeners are added.</summary>
        private protected Delegate[] _runtime = Array.Empty<Delegate>();

        /// <summary>Removes the runtime listeners only, as in Unity.</summary>
        public void RemoveAllListeners() => _runtime = Array.Empty<Delegate>();

        internal void AddPersistentListener(Object target, string method, bool hasArgument, object argument) =>
            _persistent.Add(new PersistentCall { Target = target, Method = method, HasArgument = hasArgument, Argument = argument });

        protected void AddCall(Delegate call) => _runtime = _runtime.Append(call).ToArray();

        protected void RemoveCall(Delegate call) => _runtime = _runtime.Where(d => !d.Equals(call)).ToArray();

        /// <summary>Calls the persistent listeners: a fixed argument if one was set, else the event's own arguments or none.</summary>
        protected void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in _persistent.ToArray())
            {
                if (call.Target == null)
                {
                    continue;
                }
                object[] callArgs = call.HasArgument ? new[] { call.Argument } : args;
                MethodInfo method = FindMethod(call.Target.GetType(), call.Method, callArgs.Length);
                if (method == null && !call.HasArgument && args.Length > 0)
                {
                    callArgs = Array.Empty<object>();
                    method = FindMethod(call.Target.GetType(), call.Method, 0);
                }
                if (method == null)
                {
                    throw new MissingMethodException(call.Target.GetType().FullName, call.Method);
                }
                try
                {
                    method.Invoke(call.Target, callArgs);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        /// <summary>
        /// The first method with this name and parameter count wins, whatever its parameter types.
        /// Unity resolves a persistent call by its recorded argument type as well.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount) =>
            type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void RemoveListener(UnityAction call) => RemoveCall(call);

        public void Invoke()
        {
            InvokePersistent(Array.Empty<object>());
            foreach (Delegate call in _runtime)
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (Delegate call in _runtime)
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
