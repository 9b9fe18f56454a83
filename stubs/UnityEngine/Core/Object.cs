// Plain stand-in for Unity's Object, Component and Behaviour (stubs/UnityEngine): destroyed objects equal null.
using System;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        private static int _lastId;
        private int _id = Interlocked.Increment(ref _lastId);
        private string _name = "";
        internal volatile bool _destroyed;
        /// <summary>A cached Resources asset: Destroy ignores it, as Unity refuses to destroy assets.</summary>
        internal bool _isAsset;

        /// <summary>
        /// Reading or setting name on a destroyed object still works here, whereas Unity throws a
        /// MissingReferenceException.
        /// </summary>
        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => _name;

        internal virtual void SetName(string value) => _name = value;

        public int GetInstanceID() => _id;

        internal static bool IsNull(Object o) => o is null || o._destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override bool Equals(object other) => other is null ? _destroyed : ReferenceEquals(this, other);

        public override int GetHashCode() => _id;

        public override string ToString() => $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj) => Destroy(obj, 0);

        /// <summary>Deferred: the object is destroyed at the end of the frame in which t seconds have passed.</summary>
        public static void Destroy(Object obj, float t) => StandIn.ScheduleDestroy(obj, t);

        public static void DestroyImmediate(Object obj)
        {
            // An asset is skipped here without any message, whereas Unity logs an error that
            // destroying assets is not permitted.
            if (!IsNull(obj) && !obj._isAsset)
            {
                obj.DestroyNow();
            }
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Cloner.Instantiate(original, parent, worldPositionStays);

        internal virtual void DestroyNow() => _destroyed = true;

        /// <summary>Shallow copy with a fresh instance id (assets such as sprites and textures).</summary>
        internal Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy._id = Interlocked.Increment(ref _lastId);
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject _go;

        public GameObject gameObject => _go;
        public Transform transform => _go?.transform;

        public string tag
        {
            get => _go.tag;
            set => _go.tag = value;
        }

        internal override string GetName() => _go?.name;

        internal override void SetName(string value) => _go.name = value;

        public T GetComponent<T>() => _go.GetComponent<T>();

        public Component GetComponent(Type type) => _go.GetComponent(type);

        public T[] GetComponents<T>() => _go.GetComponents<T>();

        public T GetComponentInChildren<T>() => _go.GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => _go.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => _go.GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => _go.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();

        internal override void DestroyNow()
        {
            if (_destroyed)
            {
                return;
            }
            if (this is Transform)
            {
                Debug.LogError($"Destroying the Transform of '{name}' is not permitted; destroy the GameObject instead.");
                return;
            }
            if (this is MonoBehaviour mb)
            {
                mb.Teardown();
            }
            _go._components.Remove(this);
            _destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    EnabledChanged();
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && _go != null && _go.activeInHierarchy;

        internal virtual void EnabledChanged()
        {
        }
    }
}
