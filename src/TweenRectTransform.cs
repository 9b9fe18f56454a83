/*
 * Moves a RectTransform's anchored position between two points over Duration seconds, easing each
 * axis by its own curve. DoRun captures the endpoints and start time and starts the tween. Update
 * then advances it each frame until normalized time passes 1, when it snaps to the end and invokes
 * OnCompleted. While running, it can turn off pixel-perfect on the parent canvas and force it on
 * child canvases, restoring both when done.
 */
using UnityEngine;

public class TweenRectTransform : Tween
{
    public bool SetParentPixelPerfect = true;

    /// <summary>
    /// Set from outside, for example in the inspector. The next Update clears it and starts the
    /// tween.
    /// </summary>
    public bool RunNow;
    public Vector3 FromPosition;
    public Vector3 ToPosition;
    public AnimationCurve PosXCurve;
    public AnimationCurve PosYCurve;
    public AnimationCurve PosZCurve;
    public TweenMethod Method;
    public float Duration;
    private float _startTime;

    private bool _isRunning = false;

    private RectTransform _target;
    /// <summary>
    /// Filled by DoRun only when SetParentPixelPerfect is on, and read again at completion.
    /// </summary>
    private Canvas[] _currentChilds;
    private bool _parentTransformInitialPixelPerfectValue;

    private void Start()
    {
    }

    private void Update()
    {
        if (RunNow)
        {
            RunNow = false;
            DoRun();
        }

        if (_isRunning)
        {
            // Normalized time is 0 at DoRun and 1 after Duration seconds. With Duration 2, one
            // second in gives 0.5.
            float t = (Time.time - _startTime) / Duration;
            if (t > 1)
            {
                _isRunning = false;
                t = 1f;

                // On the finishing frame, OnCompleted runs before the pixel-perfect settings are
                // restored and before the final position is written below.
                if (OnCompleted != null)
                {
                    OnCompleted.Invoke();
                }

                if (SetParentPixelPerfect)
                {
                    Canvas parent = GetComponentInParent<Canvas>();
                    if (parent != null)
                    {
                        parent.pixelPerfect = _parentTransformInitialPixelPerfectValue;
                    }
                    foreach (Canvas c in _currentChilds)
                    {
                        c.overridePixelPerfect = false;
                    }
                }
            }

            float xWeight = PosXCurve.Evaluate(t);
            float yWeight = PosYCurve.Evaluate(t);
            float zWeight = PosZCurve.Evaluate(t);

            // Each axis blends by its curve's weight. From x 0, To x 100 and weight 0.25 give 25.
            float x = (FromPosition.x * (1.0f - xWeight)) + (ToPosition.x * xWeight);
            float y = (FromPosition.y * (1.0f - yWeight)) + (ToPosition.y * yWeight);
            float z = (FromPosition.z * (1.0f - zWeight)) + (ToPosition.z * zWeight);
            _target.anchoredPosition3D = new Vector3(x, y, z);

            if(SetParentPixelPerfect)
            {
                foreach (Canvas c in _currentChilds)
                {
                    c.enabled = false;
                    c.overridePixelPerfect = false;
                    c.enabled = true;
                }
            }
        }
    }

    public override void DoRun()
    {
        _target = GetComponent<RectTransform>();
        _startTime = Time.time;

        // To starts from the current position and From ends at it. Any other method uses both
        // stored endpoints.
        if (Method == TweenMethod.To)
        {
            FromPosition = _target.anchoredPosition3D;
        }
        if (Method == TweenMethod.From)
        {
            ToPosition = _target.anchoredPosition3D;
        }
        _target.anchoredPosition3D = FromPosition;

        if(SetParentPixelPerfect)
        {
            Canvas parent = GetComponentInParent<Canvas>();
            if (parent != null)
            {
                _parentTransformInitialPixelPerfectValue = parent.pixelPerfect;
                parent.pixelPerfect = false;
            }

            _currentChilds = GetComponentsInChildren<Canvas>();
            if (_currentChilds == null)
            {
                _currentChilds = new Canvas[0];
            }

            foreach (Canvas c in _currentChilds)
            {
                c.enabled = false;
                c.overridePixelPerfect = true;
                c.enabled = true;
            }
        }

        _isRunning = true;
    }
}
