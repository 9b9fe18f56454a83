// Plain stand-in for Unity's InputField (stubs/UnityEngine): text editing fed by Input.inputString while focused.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// Selecting it (or a click or submit on it) focuses it. While focused and selected, each frame's
    /// Input.inputString is typed at the end ('\b' erases, '\n' or '\r' ends a single-line edit), each
    /// char through onValidateInput (or the contentType's check) and characterLimit; Submit ends the
    /// edit, Cancel ends it restoring the text it had when focused; ending (also by deselect or disable)
    /// invokes onEndEdit(text). A focused field uses the frame's events, so no move/submit/cancel follows.
    public class InputField : Selectable, IUpdateSelectedHandler, IPointerClickHandler, ISubmitHandler
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public enum ContentType
        {
            Standard,
            Autocorrected,
            IntegerNumber,
            DecimalNumber,
            Alphanumeric,
            Name,
            EmailAddress,
            Password,
            Pin,
            Custom
        }

        public enum LineType
        {
            SingleLine,
            MultiLineSubmit,
            MultiLineNewline
        }

        [SerializeField] private Text _textComponent;
        [SerializeField] private Graphic _placeholder;
        [SerializeField] private ContentType _contentType;
        [SerializeField] private LineType _lineType;
        [SerializeField] private int _characterLimit;
        [SerializeField] private string _text = "";
        [SerializeField] private SubmitEvent _onEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent _onValueChanged = new OnChangeEvent();

        private bool _focused;
        private bool _wasCanceled;
        private string _originalText = "";

        public OnValidateInput onValidateInput { get; set; }

        public Text textComponent { get => _textComponent; set => _textComponent = value; }
        public Graphic placeholder { get => _placeholder; set => _placeholder = value; }
        public ContentType contentType { get => _contentType; set => _contentType = value; }
        public LineType lineType { get => _lineType; set => _lineType = value; }
        public int characterLimit { get => _characterLimit; set => _characterLimit = value; }
        public SubmitEvent onEndEdit { get => _onEndEdit; set => _onEndEdit = value; }
        public OnChangeEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }
        public bool isFocused => _focused;

        /// Setting it filters every char as typing does (as Unity does), then raises onValueChanged.
        public string text
        {
            get => _text;
            set
            {
                value = value ?? "";
                if (_lineType == LineType.SingleLine)
                {
                    value = value.Replace("\n", "").Replace("\t", "");
                }
                var result = "";
                foreach (var c in value.Replace("\0", ""))
                {
                    if (_characterLimit > 0 && result.Length >= _characterLimit)
                    {
                        break;
                    }
                    var accepted = Filter(result, c);
                    if (accepted != '\0')
                    {
                        result += accepted;
                    }
                }
                if (result != _text)
                {
                    _text = result;
                    SendOnValueChangedAndUpdateLabel();
                }
            }
        }

        public void ActivateInputField()
        {
            if (_focused || !IsActive() || !IsInteractable())
            {
                return;
            }
            _focused = true;
            _wasCanceled = false;
            _originalText = _text;
        }

        public void DeactivateInputField()
        {
            if (!_focused)
            {
                return;
            }
            _focused = false;
            if (_wasCanceled)
            {
                text = _originalText;
            }
            _onEndEdit.Invoke(_text);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                ActivateInputField();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            ActivateInputField();
        }

        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
            if (!_focused)
            {
                return;
            }
            var finish = false;
            foreach (var c in Input.inputString ?? "")
            {
                if (c == '\b')
                {
                    if (_text.Length > 0)
                    {
                        _text = _text.Substring(0, _text.Length - 1);
                        SendOnValueChangedAndUpdateLabel();
                    }
                }
                else if (c == '\n' || c == '\r')
                {
                    if (_lineType != LineType.MultiLineNewline)
                    {
                        finish = true;
                        break;
                    }
                    Append('\n');
                }
                else if (c >= ' ' || (c == '\t' && _lineType != LineType.SingleLine))
                {
                    Append(c);
                }
            }
            if (Input.GetButtonDown("Cancel"))
            {
                _wasCanceled = true;
                finish = true;
            }
            if (finish || (Input.GetButtonDown("Submit") && _lineType != LineType.MultiLineNewline))
            {
                DeactivateInputField();
            }
            eventData.Use();
        }

        private void Append(char c)
        {
            if (_characterLimit > 0 && _text.Length >= _characterLimit)
            {
                return;
            }
            c = Filter(_text, c);
            if (c != '\0')
            {
                _text += c;
                SendOnValueChangedAndUpdateLabel();
            }
        }

        /// onValidateInput when set, else the contentType's character check; '\0' rejects the char.
        private char Filter(string current, char c)
        {
            if (onValidateInput != null)
            {
                return onValidateInput(current, current.Length, c);
            }
            switch (_contentType)
            {
                case ContentType.IntegerNumber:
                case ContentType.Pin:
                    return char.IsDigit(c) || (c == '-' && current.Length == 0) ? c : '\0';
                case ContentType.DecimalNumber:
                    return char.IsDigit(c) || (c == '-' && current.Length == 0) || (c == '.' && !current.Contains('.')) ? c : '\0';
                case ContentType.Alphanumeric:
                    // This accepts any letter or digit that char.IsLetterOrDigit knows, accented
                    // and non-Latin ones too. Unity takes only ASCII letters and digits for
                    // Alphanumeric.
                    return char.IsLetterOrDigit(c) ? c : '\0';
                // Name and EmailAddress fall through to here and accept any char. Unity checks
                // both, and capitalises words for Name.
                default:
                    return c;
            }
        }

        private void SendOnValueChangedAndUpdateLabel()
        {
            _onValueChanged.Invoke(_text);
            UpdateLabel();
        }

        /// Shows the text (stars for a password) in textComponent; the placeholder shows only when empty.
        private void UpdateLabel()
        {
            if (_textComponent != null)
            {
                // Only Password shows stars here, so a Pin shows its digits. In Unity a Pin is
                // also a password field and is starred.
                _textComponent.text = _contentType == ContentType.Password ? new string('*', _text.Length) : _text;
            }
            if (_placeholder != null)
            {
                _placeholder.enabled = _text.Length == 0;
            }
        }
    }
}
