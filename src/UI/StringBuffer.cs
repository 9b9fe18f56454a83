/*
 * Shortens a Text label's string to a fixed number of characters, either by cutting it at the
 * start, middle or end with a separator or by scrolling a window across it. Refresh runs at Start
 * and, when RuntimeRefresh is set or the mode is Dynamic, every frame. It keeps the full text in
 * _initialValue and its last output in _bufferedValue, which tells a new label text apart from its
 * own. In Dynamic mode the window moves every half second, but only while this object or an
 * ancestor is selected.
 */
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class StringBuffer : MonoBehaviour
    {
        public Text Target;

        public int SizeInChars = 20;

        public string Separator = "...";

        public CutPlace bufferPosition = CutPlace.Middle;

        /// <summary>
        /// Full, unshortened text; it is replaced from the label whenever the label shows something
        /// other than the last output.
        /// </summary>
        public string _initialValue = string.Empty;

        private string _bufferedValue;

        public bool RuntimeRefresh;

        /// <summary>
        /// Step of the Dynamic window: +1 scrolls forward, -1 scrolls back.
        /// </summary>
        private int dir = 1;
        
        float _time;
        private int _currpos;
        StringBuilder _builder;
        GameObject _lastSelected;
        bool _wasSelected;
     

        private void Start()
        {
            Refresh();
        }

        private void Update()
        {
            if (RuntimeRefresh || bufferPosition == CutPlace.Dynamic)
            {
                Refresh();   
            }
        }

        public void Refresh()
        {
            // If the label still shows the last shortened output, the stored full text is kept.
            // Otherwise the shortened text would be shortened again each frame. A new text scrolls
            // from its start, as the old position may lie past its end.
            if (Target != null && !Target.text.Equals(_bufferedValue))
            {
                _initialValue = Target.text;
                _currpos = 0;
                dir = 1;
            }
            _bufferedValue = _initialValue;
            // Text no longer than SizeInChars, or not longer than the separator, is shown
            // unchanged.
            if (_initialValue.Length > SizeInChars && Separator.Length < _initialValue.Length)
            {
                if (_builder == null)
                {
                    _builder = new StringBuilder();
                }
                _builder.Length = 0;
                _builder.Capacity = 0;
                var idx = 0;
                var count = 0;
                switch (bufferPosition)
                {
                    case CutPlace.Begin:
                        // Begin keeps the tail: with 20 characters and "...", the result is "..."
                        // followed by the last 17 characters.
                        count = SizeInChars - Separator.Length;
                        idx = _initialValue.Length - count;
                        _builder.Append(Separator);
                        _builder.Append(_initialValue.Substring(idx, count));
                        break;
                    case CutPlace.Middle:
                        idx = 0;
                        // Middle splits the room left after the separator and gives the extra
                        // character of an odd split to the tail: 20 minus 3 is 17, so 8 leading
                        // characters, "...", then 9 trailing characters.
                        count = (SizeInChars- Separator.Length)/2;
                        _builder.Append(_initialValue.Substring(idx, count));
                        _builder.Append(Separator);
                        var add = (SizeInChars - Separator.Length) %2 == 0 ? 0: 1;
                        count = (SizeInChars - Separator.Length)/2 + add;
                        idx = _initialValue.Length - count;
                        _builder.Append(_initialValue.Substring(idx, count));
                        break;
                    // End keeps the first SizeInChars minus separator-length characters, followed
                    // by the separator.
                    case CutPlace.End:
                        idx = 0;
                        count = SizeInChars - Separator.Length;
                        _builder.Append(_initialValue.Substring(idx, count));
                        _builder.Append(Separator);
                        break;
                    case CutPlace.Dynamic:
                        // Dynamic shows a plain window of SizeInChars with no separator, and its
                        // position changes at most once per 0.5 seconds of accumulated frame time.
                        _time += Time.deltaTime;
                        if (_time > 0.5f)
                        {
                            _time = 0;
                            _wasSelected = IsSelected(null);
                            if (_wasSelected)
                            {
                                _currpos += dir;
                                // The window bounces between the ends: for 25 characters and a
                                // size of 20, _currpos climbs from 1 to 5, then dir flips and it
                                // falls back to 0.
                                if (_currpos >= _initialValue.Length - SizeInChars)
                                {
                                    dir = -1;
                                }
                                else if (_currpos <= 0)
                                {
                                    dir = 1;
                                }
                            }
                            else
                            {
                                // Losing the selection snaps the window back to the start.
                                _currpos = 0;
                                dir = 1;
                            }
                        }
                        _builder.Append(_initialValue.Substring(_currpos, SizeInChars));
                        break;
                }

                _bufferedValue = _builder.ToString();
            }
            if (Target != null)
            {
                Target.text = _bufferedValue;
            }
        }
        /// <summary>
        /// Walks from this object up through its ancestors and returns true if any of them is the
        /// event system's current selection. While the selection is unchanged since the last walk,
        /// the cached _wasSelected is returned instead.
        /// </summary>
        bool IsSelected(GameObject parent)
        {
            if (_lastSelected == EventSystem.current.currentSelectedGameObject) return _wasSelected;
            if (parent == null)
            {
                parent = gameObject;
            }
            if (parent == EventSystem.current.currentSelectedGameObject)
            {
                _lastSelected = EventSystem.current.currentSelectedGameObject;
                return true;
            }
            if (parent.transform.parent != null)
            {
                return IsSelected(parent.transform.parent.gameObject);
            }
            _lastSelected = EventSystem.current.currentSelectedGameObject;
            return false;
        }
    }
}
