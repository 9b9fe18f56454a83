// Plain stand-in for Unity's Input (stubs/UnityEngine): keys and virtual buttons fed by StandIn.Press/Hold/Type,
// touches by StandIn.Swipe.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly object _lock = new object();
        private static readonly HashSet<string> _held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> _down = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> _up = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> _pressed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private static List<string> _pressQueue = new List<string>();
        private static readonly List<(string Name, bool Held)> _holdQueue = new List<(string, bool)>();
        private static string _pendingText = "";
        private static readonly Queue<Touch[]> _touchQueue = new Queue<Touch[]>();
        private static Touch[] _touches = Array.Empty<Touch>();

        public static bool anyKeyDown => _down.Count > 0;
        public static string inputString { get; private set; } = "";
        public static int touchCount => _touches.Length;
        public static Touch[] touches => _touches;

        /// <summary>
        /// Any name is accepted by these three button reads, and a name never fed in simply reads
        /// false here; Unity instead throws an ArgumentException for a button name that is not set
        /// up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) => _held.Contains(buttonName);

        public static bool GetButtonDown(string buttonName) => _down.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) => _up.Contains(buttonName);

        public static bool GetKey(KeyCode key) => _held.Contains(key.ToString());

        public static bool GetKeyDown(KeyCode key) => _down.Contains(key.ToString());

        public static bool GetKeyUp(KeyCode key) => _up.Contains(key.ToString());

        /// <summary>-1, 0 or +1 from the held arrows (no smoothing).</summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Vertical" => (_held.Contains("UpArrow") ? 1 : 0) - (_held.Contains("DownArrow") ? 1 : 0),
            "Horizontal" => (_held.Contains("RightArrow") ? 1 : 0) - (_held.Contains("LeftArrow") ? 1 : 0),
            _ => 0
        };

        /// <summary>The names a key or button counts as, like Unity's default Input Manager.</summary>
        private static string[] Aliases(string name) => name.ToLowerInvariant() switch
        {
            "uparrow" or "up" => new[] { "UpArrow", "Up" },
            "downarrow" or "down" => new[] { "DownArrow", "Down" },
            "leftarrow" or "left" => new[] { "LeftArrow", "Left" },
            "rightarrow" or "right" => new[] { "RightArrow", "Right" },
            "return" or "keypadenter" => new[] { name, "Submit" },
            "escape" => new[] { name, "Cancel" },
            _ => new[] { name }
        };

        internal static void QueuePress(string name)
        {
            lock (_lock)
            {
                _pressQueue.Add(name);
            }
        }

        internal static void QueueHold(string name, bool held)
        {
            lock (_lock)
            {
                _holdQueue.Add((name, held));
            }
        }

        internal static void QueueText(string text)
        {
            lock (_lock)
            {
                _pendingText += text;
            }
        }

        /// <summary>One finger down at from, moved to to on the next frame and lifted there on the one after.</summary>
        internal static void QueueSwipe(Vector2 from, Vector2 to)
        {
            lock (_lock)
            {
                _touchQueue.Enqueue(new[] { new Touch { fingerId = 0, position = from, phase = TouchPhase.Began } });
                _touchQueue.Enqueue(new[] { new Touch { fingerId = 0, position = to, phase = TouchPhase.Moved } });
                _touchQueue.Enqueue(new[] { new Touch { fingerId = 0, position = to, phase = TouchPhase.Ended } });
            }
        }

        internal static void BeginFrame()
        {
            lock (_lock)
            {
                _touches = _touchQueue.Count > 0 ? _touchQueue.Dequeue() : Array.Empty<Touch>();
                var released = new HashSet<string>(_pressed, StringComparer.OrdinalIgnoreCase);
                foreach (string name in _pressed)
                {
                    if (_held.Remove(name))
                    {
                        _up.Add(name);
                    }
                }
                _pressed.Clear();
                foreach ((string name, bool held) in _holdQueue)
                {
                    foreach (string alias in Aliases(name))
                    {
                        if (held ? _held.Add(alias) : _held.Remove(alias))
                        {
                            (held ? _down : _up).Add(alias);
                        }
                    }
                }
                _holdQueue.Clear();
                var later = new List<string>();
                foreach (string name in _pressQueue)
                {
                    string[] aliases = Aliases(name);
                    if (aliases.Any(a => released.Contains(a) || _pressed.Contains(a)))
                    {
                        later.Add(name);
                        continue;
                    }
                    foreach (string alias in aliases)
                    {
                        if (_held.Add(alias))
                        {
                            _down.Add(alias);
                            _pressed.Add(alias);
                        }
                    }
                }
                _pressQueue = later;
                inputString = _pendingText;
                _pendingText = "";
            }
        }

        internal static void EndFrame()
        {
            lock (_lock)
            {
                _down.Clear();
                _up.Clear();
                inputString = "";
            }
        }

        internal static void Reset()
        {
            lock (_lock)
            {
                _held.Clear();
                _pressed.Clear();
                _pressQueue.Clear();
                _holdQueue.Clear();
                _pendingText = "";
                _touchQueue.Clear();
                _touches = Array.Empty<Touch>();
            }
            EndFrame();
        }
    }
}
