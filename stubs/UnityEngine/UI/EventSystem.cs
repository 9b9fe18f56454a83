// Plain stand-in for Unity's EventSystem (stubs/UnityEngine): selection, event data, the module tick.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        private GameObject _currentSelected;
        private BaseInputModule _currentInputModule;
        private bool _selectionGuard;

        /// The first enabled EventSystem (the one enabled first), as in Unity.
        public static EventSystem current
        {
            get
            {
                _systems.RemoveAll(s => s == null);
                return _systems.Count > 0 ? _systems[0] : null;
            }
            set
            {
                if (_systems.Remove(value))
                {
                    _systems.Insert(0, value);
                }
            }
        }

        public GameObject currentSelectedGameObject => _currentSelected;

        public bool alreadySelecting => _selectionGuard;

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        /// Sends OnDeselect to the old selection and OnSelect to the new one.
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (_selectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            _selectionGuard = true;
            if (selected != _currentSelected)
            {
                ExecuteEvents.Execute(_currentSelected, pointer, ExecuteEvents.deselectHandler);
                _currentSelected = selected;
                ExecuteEvents.Execute(_currentSelected, pointer, ExecuteEvents.selectHandler);
            }
            _selectionGuard = false;
        }

        /// No drawing, so nothing is ever hit.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Unity instead gathers the hits of every active raycaster and sorts them.
            raycastResults.Clear();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _systems.Add(this);
        }

        protected override void OnDisable()
        {
            if (_currentInputModule != null)
            {
                _currentInputModule.DeactivateModule();
                _currentInputModule = null;
            }
            _systems.Remove(this);
            base.OnDisable();
        }

        /// Picks the first enabled input module on this object that wants to run, then processes it.
        protected virtual void Update()
        {
            if (current != this)
            {
                return;
            }
            // No module gets an UpdateModule call first, while Unity's EventSystem ticks every
            // input module each frame before it picks one.
            BaseInputModule module = null;
            foreach (var candidate in GetComponents<BaseInputModule>())
            {
                if (candidate.isActiveAndEnabled && candidate.ShouldActivateModule())
                {
                    module = candidate;
                    break;
                }
            }
            if (module != _currentInputModule)
            {
                if (_currentInputModule != null)
                {
                    _currentInputModule.DeactivateModule();
                }
                _currentInputModule = module;
                if (module != null)
                {
                    module.ActivateModule();
                }
            }
            if (_currentInputModule != null)
            {
                _currentInputModule.Process();
            }
        }
    }

    public abstract class AbstractEventData
    {
        private bool _used;

        public virtual bool used => _used;

        public virtual void Use()
        {
            _used = true;
        }
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem _eventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            _eventSystem = eventSystem;
        }

        public GameObject selectedObject
        {
            get => _eventSystem.currentSelectedGameObject;
            set => _eventSystem.SetSelectedGameObject(value, this);
        }
    }

    public enum MoveDirection
    {
        Left,
        Up,
        Right,
        Down,
        None
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem)
        {
            moveDir = MoveDirection.None;
        }

        public Vector2 moveVector { get; set; }

        public MoveDirection moveDir { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left,
            Right,
            Middle
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }

        public InputButton button { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
    }
}
