// Plain stand-in for Unity's input modules (stubs/UnityEngine): keyboard navigation, submit and cancel from Input.
namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem => GetComponent<EventSystem>();

        public abstract void Process();

        public virtual bool ShouldActivateModule()
        {
            return enabled && gameObject.activeInHierarchy;
        }

        public virtual void ActivateModule()
        {
        }

        public virtual void DeactivateModule()
        {
        }

        protected virtual BaseEventData GetBaseEventData()
        {
            return new BaseEventData(eventSystem);
        }
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        /// Leaving the module clears the selection, as Unity's ClearSelection does.
        public override void DeactivateModule()
        {
            base.DeactivateModule();
            var system = eventSystem;
            if (system != null)
            {
                system.SetSelectedGameObject(null, GetBaseEventData());
            }
        }
    }

    /// Keyboard module: updateSelected to the selection, then a move event when the Horizontal/Vertical
    /// axis leaves 0 (repeated after repeatDelay at inputActionsPerSecond while held), then Submit/Cancel
    /// down as submit/cancel events. An event used by a handler stops the later ones (an edited InputField).
    public class StandaloneInputModule : PointerInputModule
    {
        [SerializeField] private float _inputActionsPerSecond = 10;
        [SerializeField] private float _repeatDelay = 0.5f;

        private Vector2 _lastMoveVector;
        private float _prevActionTime;
        private int _consecutiveMoveCount;

        public float inputActionsPerSecond
        {
            get => _inputActionsPerSecond;
            set => _inputActionsPerSecond = value;
        }

        /// <summary>
        /// No pointer events are sent, unlike Unity's StandaloneInputModule, which also processes
        /// the mouse. ShouldActivateModule is not overridden, so this module activates whenever it
        /// is enabled and active. Unity's activates only when input is seen or it is forced.
        /// </summary>
        public override void Process()
        {
            var system = eventSystem;
            var selected = system.currentSelectedGameObject;
            var data = GetBaseEventData();
            ExecuteEvents.Execute(selected, data, ExecuteEvents.updateSelectedHandler);
            if (data.used || SendMove(system))
            {
                return;
            }
            selected = system.currentSelectedGameObject;
            if (selected == null)
            {
                return;
            }
            data = GetBaseEventData();
            if (Input.GetButtonDown("Submit"))
            {
                ExecuteEvents.Execute(selected, data, ExecuteEvents.submitHandler);
            }
            if (Input.GetButtonDown("Cancel"))
            {
                ExecuteEvents.Execute(selected, data, ExecuteEvents.cancelHandler);
            }
        }

        private bool SendMove(EventSystem system)
        {
            var time = Time.unscaledTime;
            var movement = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            if (movement.x == 0 && movement.y == 0)
            {
                _consecutiveMoveCount = 0;
                _lastMoveVector = Vector2.zero;
                return false;
            }
            var similarDir = movement.x * _lastMoveVector.x + movement.y * _lastMoveVector.y > 0;
            var allow = !similarDir
                || (_consecutiveMoveCount == 1 ? time > _prevActionTime + _repeatDelay : time > _prevActionTime + 1f / _inputActionsPerSecond);
            if (!allow)
            {
                return false;
            }
            var data = new AxisEventData(system) { moveVector = movement, moveDir = DetermineMoveDirection(movement.x, movement.y) };
            if (data.moveDir == MoveDirection.None)
            {
                _consecutiveMoveCount = 0;
                return false;
            }
            ExecuteEvents.Execute(system.currentSelectedGameObject, data, ExecuteEvents.moveHandler);
            _consecutiveMoveCount = similarDir ? _consecutiveMoveCount + 1 : 1;
            _prevActionTime = time;
            _lastMoveVector = movement;
            return data.used;
        }

        private static MoveDirection DetermineMoveDirection(float x, float y)
        {
            if (x * x + y * y < 0.36f)
            {
                return MoveDirection.None;
            }
            if (System.Math.Abs(x) > System.Math.Abs(y))
            {
                return x > 0 ? MoveDirection.Right : MoveDirection.Left;
            }
            return y > 0 ? MoveDirection.Up : MoveDirection.Down;
        }
    }

    /// Runs when forced or while a finger is on the screen, and then does nothing: no touch selects or clicks here.
    public class TouchInputModule : PointerInputModule
    {
        [SerializeField] private bool _forceModuleActive;

        public bool forceModuleActive
        {
            get => _forceModuleActive;
            set => _forceModuleActive = value;
        }

        public override bool ShouldActivateModule()
        {
            return base.ShouldActivateModule() && (_forceModuleActive || Input.touchCount > 0);
        }

        public override void Process()
        {
        }
    }
}
