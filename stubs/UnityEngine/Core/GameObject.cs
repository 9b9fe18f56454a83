// Plain stand-in for Unity's GameObject (stubs/UnityEngine): components, activation and the Awake/OnEnable/OnDisable messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        /// <summary>False for prefab assets (and for clones until Instantiate has built them): no messages run.</summary>
        internal bool _inScene;
        private Transform _transform;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            Attach(_transform);
            if (!StandIn.Building)
            {
                _inScene = true;
                StandIn.AddSceneObject(this);
            }
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here, while Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t._parent)
                {
                    if (!t._go._activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (_inScene && !_destroyed && was != activeInHierarchy)
            {
                if (value)
                {
                    Activate();
                }
                else
                {
                    Deactivate();
                }
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => AddComponent(componentType, true);

        internal Component AddComponent(Type type, bool withRequired)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                throw new ArgumentException($"AddComponent: {type} is not a concrete Component type");
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(_transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return _transform;
            }
            if (withRequired)
            {
                foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    foreach (Type required in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    {
                        if (required != null && !required.IsAbstract && GetComponent(required) == null)
                        {
                            AddComponent(required, true);
                        }
                    }
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (_inScene && component is MonoBehaviour mb && activeInHierarchy)
            {
                mb.Wake();
            }
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) =>
            Walk(includeInactive).SelectMany(go => go._components).OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Walk(includeInactive).SelectMany(go => go._components).OfType<T>().ToArray();

        /// <summary>
        /// Inactive objects are searched too, whereas Unity's overload without includeInactive
        /// returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (t._go.GetComponent(typeof(T)) is Component c)
                {
                    return (T)(object)c;
                }
            }
            return default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        /// <summary>
        /// Calls the named method on every behaviour of this active object: one taking the value, or
        /// one without parameters (a coroutine starts); an error is logged when none has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (!_inScene || !activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (MonoBehaviour mb in _components.OfType<MonoBehaviour>().ToArray())
            {
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var method = t.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == methodName && !m.IsAbstract)
                        .FirstOrDefault(m => m.GetParameters().Length == 0
                            || (value != null && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
                    if (method != null)
                    {
                        received = true;
                        if (mb.Call(method, method.GetParameters().Length == 0 ? null : new[] { value }) is System.Collections.IEnumerator routine)
                        {
                            mb.StartCoroutine(routine);
                        }
                        break;
                    }
                }
            }
            if (!received)
            {
                Debug.LogError($"SendMessage {methodName} has no receiver!");
            }
        }

        /// <summary>This object and its descendants, depth first (skipping inactive ones unless asked).</summary>
        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            var stack = new Stack<Transform>();
            stack.Push(_transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t._go;
                for (int i = t._children.Count - 1; i >= 0; i--)
                {
                    if (includeInactive || t._children[i]._go._activeSelf)
                    {
                        stack.Push(t._children[i]);
                    }
                }
            }
        }

        internal void Attach(Component component)
        {
            component._go = this;
            _components.Add(component);
        }

        private void ReplaceTransform(RectTransform rt)
        {
            Transform old = _transform;
            rt._go = this;
            rt._parent = old._parent;
            if (old._parent != null)
            {
                old._parent._children[old._parent._children.IndexOf(old)] = rt;
            }
            rt._children.AddRange(old._children);
            foreach (Transform child in old._children)
            {
                child._parent = rt;
            }
            rt.CopyFrom(old);
            rt.localPosition = old.localPosition;
            old._children.Clear();
            old._parent = null;
            old._destroyed = true;
            _components[_components.IndexOf(old)] = rt;
            _transform = rt;
        }

        /// <summary>Called when this in-scene object becomes active in the hierarchy: Awake then OnEnable, in hierarchy order.</summary>
        internal void Activate()
        {
            foreach (Component c in _components.ToArray())
            {
                if (_destroyed || !activeInHierarchy)
                {
                    return;
                }
                (c as MonoBehaviour)?.Wake();
            }
            foreach (Transform child in _transform._children.ToArray())
            {
                if (child._go._activeSelf && activeInHierarchy)
                {
                    child._go.Activate();
                }
            }
        }

        /// <summary>Called when this in-scene object stops being active in the hierarchy: OnDisable, coroutines stop.</summary>
        internal void Deactivate()
        {
            foreach (Component c in _components.ToArray())
            {
                (c as MonoBehaviour)?.Sleep();
            }
            foreach (Transform child in _transform._children.ToArray())
            {
                if (child._go._activeSelf)
                {
                    child._go.Deactivate();
                }
            }
        }

        internal override void DestroyNow()
        {
            if (_destroyed)
            {
                return;
            }
            if (_inScene && activeInHierarchy)
            {
                Deactivate();
            }
            Transform parent = _transform._parent;
            Teardown();
            if (parent != null)
            {
                parent._children.Remove(_transform);
                _transform._parent = null;
            }
        }

        /// <summary>Children first, then this object's components (OnDestroy on awoken behaviours).</summary>
        private void Teardown()
        {
            if (_destroyed)
            {
                return;
            }
            foreach (Transform child in _transform._children.ToArray())
            {
                child._go.Teardown();
            }
            foreach (Component c in _components.ToArray())
            {
                (c as MonoBehaviour)?.Teardown();
                c._destroyed = true;
            }
            _destroyed = true;
            if (_inScene)
            {
                StandIn.RemoveSceneObject(this);
            }
        }
    }
}
