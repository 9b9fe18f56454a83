// Plain stand-in for Unity's Selectable, Navigation and ColorBlock (stubs/UnityEngine): selection and keyboard navigation.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct Navigation
    {
        [Flags]
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        [SerializeField] private Mode _mode;
        [SerializeField] private Selectable _selectOnUp;
        [SerializeField] private Selectable _selectOnDown;
        [SerializeField] private Selectable _selectOnLeft;
        [SerializeField] private Selectable _selectOnRight;

        public Mode mode { get => _mode; set => _mode = value; }
        public Selectable selectOnUp { get => _selectOnUp; set => _selectOnUp = value; }
        public Selectable selectOnDown { get => _selectOnDown; set => _selectOnDown = value; }
        public Selectable selectOnLeft { get => _selectOnLeft; set => _selectOnLeft = value; }
        public Selectable selectOnRight { get => _selectOnRight; set => _selectOnRight = value; }

        public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
    }

    [Serializable]
    public struct ColorBlock
    {
        /// <summary>
        /// Only the normal colour is kept. Unity's ColorBlock also has highlighted, pressed and
        /// disabled colours, a colour multiplier and a fade duration.
        /// </summary>
        [SerializeField] private Color _normalColor;

        public Color normalColor { get => _normalColor; set => _normalColor = value; }

        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white };
    }

    /// Base of the widgets. Automatic/Horizontal/Vertical navigation goes to the next (down/right) or
    /// previous (up/left) active, interactable, navigable Selectable in hierarchy order under the same
    /// root; Explicit uses the selectOn* targets. No colour transitions (nothing is drawn).
    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,
        IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        private static readonly List<Selectable> _list = new List<Selectable>();

        [SerializeField] private Navigation _navigation = Navigation.defaultNavigation;
        [SerializeField] private ColorBlock _colors = ColorBlock.defaultColorBlock;
        [SerializeField] private Graphic _targetGraphic;
        [SerializeField] private bool _interactable = true;

        /// Every enabled Selectable (the live list, as Unity 2017 returns it).
        public static List<Selectable> allSelectables
        {
            get
            {
                _list.RemoveAll(s => s == null);
                return _list;
            }
        }

        public Navigation navigation
        {
            get => _navigation;
            set => _navigation = value;
        }

        public ColorBlock colors
        {
            get => _colors;
            set => _colors = value;
        }

        public Graphic targetGraphic
        {
            get => _targetGraphic;
            set => _targetGraphic = value;
        }

        /// Turning it off while it is selected clears the selection, as in Unity.
        public bool interactable
        {
            get => _interactable;
            set
            {
                if (_interactable == value)
                {
                    return;
                }
                _interactable = value;
                var system = EventSystem.current;
                if (!value && system != null && system.currentSelectedGameObject == gameObject)
                {
                    system.SetSelectedGameObject(null);
                }
            }
        }

        /// <summary>
        /// Only the flag counts here. Unity also returns false when a parent CanvasGroup disallows
        /// interaction.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return _interactable;
        }

        protected override void Awake()
        {
            if (_targetGraphic == null)
            {
                _targetGraphic = GetComponent<Graphic>();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _list.Add(this);
        }

        protected override void OnDisable()
        {
            _list.Remove(this);
            base.OnDisable();
        }

        public virtual void Select()
        {
            var system = EventSystem.current;
            if (system == null || system.alreadySelecting)
            {
                return;
            }
            system.SetSelectedGameObject(gameObject);
        }

        public virtual Selectable FindSelectableOnUp()
        {
            return FindSelectable(_navigation.selectOnUp, Navigation.Mode.Vertical, -1);
        }

        public virtual Selectable FindSelectableOnDown()
        {
            return FindSelectable(_navigation.selectOnDown, Navigation.Mode.Vertical, 1);
        }

        public virtual Selectable FindSelectableOnLeft()
        {
            return FindSelectable(_navigation.selectOnLeft, Navigation.Mode.Horizontal, -1);
        }

        public virtual Selectable FindSelectableOnRight()
        {
            return FindSelectable(_navigation.selectOnRight, Navigation.Mode.Horizontal, 1);
        }

        private Selectable FindSelectable(Selectable explicitTarget, Navigation.Mode axis, int step)
        {
            if (_navigation.mode == Navigation.Mode.Explicit)
            {
                return explicitTarget;
            }
            if ((_navigation.mode & axis) == 0)
            {
                return null;
            }
            var root = transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            var all = root.GetComponentsInChildren<Selectable>();
            for (var i = Array.IndexOf(all, this) + step; i >= 0 && i < all.Length; i += step)
            {
                var candidate = all[i];
                if (candidate != this && candidate.isActiveAndEnabled && candidate.IsInteractable()
                    && candidate.navigation.mode != Navigation.Mode.None)
                {
                    return candidate;
                }
            }
            return null;
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            switch (eventData.moveDir)
            {
                case MoveDirection.Right:
                    Navigate(eventData, FindSelectableOnRight());
                    break;
                case MoveDirection.Up:
                    Navigate(eventData, FindSelectableOnUp());
                    break;
                case MoveDirection.Left:
                    Navigate(eventData, FindSelectableOnLeft());
                    break;
                case MoveDirection.Down:
                    Navigate(eventData, FindSelectableOnDown());
                    break;
            }
        }

        private static void Navigate(AxisEventData eventData, Selectable target)
        {
            if (target != null && target.IsActive())
            {
                eventData.selectedObject = target.gameObject;
            }
        }

        /// A left press selects it (when interactable and navigable), as in Unity.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable()
                && _navigation.mode != Navigation.Mode.None && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
        }
    }
}
