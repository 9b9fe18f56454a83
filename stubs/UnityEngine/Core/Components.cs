// Plain stand-in for Unity's engine components (stubs/UnityEngine): canvas data, camera, a recorded Animator, AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();

        [SerializeField] private float _scaleFactor = 1;

        /// <summary>Raised once a frame after LateUpdate (and by ForceUpdateCanvases): the UI's layout pass.</summary>
        public static event WillRenderCanvases willRenderCanvases;

        [field: SerializeField] public RenderMode renderMode { get; set; }
        [field: SerializeField] public Camera worldCamera { get; set; }
        [field: SerializeField] public int sortingOrder { get; set; }
        [field: SerializeField] public bool pixelPerfect { get; set; }
        [field: SerializeField] public bool overridePixelPerfect { get; set; }
        [field: SerializeField] public float planeDistance { get; set; } = 100;

        /// <summary>A root canvas's transform is scaled by it, as in Unity.</summary>
        public float scaleFactor
        {
            get => _scaleFactor;
            set
            {
                _scaleFactor = value;
                if (isRootCanvas)
                {
                    transform.localScale = new Vector3(value, value, value);
                }
            }
        }

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform._parent; t != null; t = t._parent)
                {
                    if (t._go.GetComponent(typeof(Canvas)) != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public static void ForceUpdateCanvases() => SendWillRenderCanvases();

        internal static void SendWillRenderCanvases() => willRenderCanvases?.Invoke();
    }

    public sealed class CanvasGroup : Behaviour
    {
        [field: SerializeField] public float alpha { get; set; } = 1;
        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class CanvasRenderer : Component
    {
    }

    public class Camera : Behaviour
    {
        [field: SerializeField] public float farClipPlane { get; set; } = 1000;
    }

    /// <summary>No animation runs: the current state is the last one played or triggered.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        [SerializeField] private string _state = "";

        public void Play(string stateName) => _state = stateName;

        /// <summary>
        /// Unity only sets a trigger parameter, which the controller's transitions may or may not
        /// act on. Here the trigger name itself becomes the current state.
        /// </summary>
        public void SetTrigger(string name) => _state = name;

        public void SetBool(string name, bool value) => _bools[name] = value;

        /// <summary>
        /// A name that was never set reads as false and gives no message. Unity logs a warning when
        /// the parameter does not exist in the controller.
        /// </summary>
        public bool GetBool(string name) => _bools.TryGetValue(name, out bool value) && value;

        /// <summary>
        /// layerIndex is ignored, so every layer reports the one recorded state. Unity keeps a
        /// separate current state for each layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(_state);
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name) => _name = name;

        /// <summary>Matches "State" or "Layer.State".</summary>
        public bool IsName(string name) =>
            _name != null && (name == _name || name.EndsWith("." + _name, StringComparison.Ordinal));
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] _keys;

        public AnimationCurve()
            : this(Array.Empty<Keyframe>())
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            _keys = keys ?? Array.Empty<Keyframe>();
            Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd == timeStart ? 0 : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, slope), new Keyframe(timeEnd, valueEnd, slope, 0));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart, 0, 0), new Keyframe(timeEnd, valueEnd, 0, 0));

        /// <summary>Hermite interpolation between keys (exactly linear for Linear curves); clamped outside.</summary>
        public float Evaluate(float time)
        {
            if (_keys.Length == 0)
            {
                return 0;
            }
            if (time <= _keys[0].time)
            {
                return _keys[0].value;
            }
            for (int i = 1; i < _keys.Length; i++)
            {
                Keyframe k0 = _keys[i - 1];
                Keyframe k1 = _keys[i];
                if (time <= k1.time)
                {
                    float dt = k1.time - k0.time;
                    float t = dt > 0 ? (time - k0.time) / dt : 1;
                    float t2 = t * t;
                    float t3 = t2 * t;
                    return (2 * t3 - 3 * t2 + 1) * k0.value + (t3 - 2 * t2 + t) * dt * k0.outTangent
                        + (-2 * t3 + 3 * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
                }
            }
            return _keys[_keys.Length - 1].value;
        }
    }
}
