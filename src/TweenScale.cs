/*
 * Unity component that animates its own localScale from FromScale to ToScale over Duration
 * seconds, with a separate AnimationCurve shaping progress on each axis. It starts when RunNow is
 * set or DoRun is called. Method To or From replaces one endpoint with the current scale.
 * OnCompleted, from the Tween base, fires once when the time runs out.
 */
using UnityEngine;

public class TweenScale : Tween
{
    public bool RunNow;

    public Vector3 FromScale;
    public Vector3 ToScale;
    public AnimationCurve ScaleXCurve;
    public AnimationCurve ScaleYCurve;
    public AnimationCurve ScaleZCurve;
    public TweenMethod Method;
    public float Duration;

    private float _startTime;
    private bool _isRunning;
    private Transform _target;

    void Start()
    {

    }

	// Update is called once per frame
	void Update ()
	{
	    // RunNow works as a one-shot trigger: it is reset at once, so the tween starts only once
	    // for each time it is set.
	    if (RunNow)
	    {
	        RunNow = false;
	        DoRun();
	    }

	    if (_isRunning)
	    {
            // For example, Duration 2 with 3 seconds elapsed gives 1.5. That is clamped to 1
            // below, so the last frame lands exactly on the end scale.
            var rawProgress = (Time.time - _startTime)/ Duration;
	        if (rawProgress > 1)
	        {
	            _isRunning = false;
	            rawProgress = 1.0f;

	            if (OnCompleted != null)
	            {
	                OnCompleted.Invoke();
	            }
            }

	        var xProgress = ScaleXCurve.Evaluate(rawProgress);
	        var yProgress = ScaleYCurve.Evaluate(rawProgress);
	        var zProgress = ScaleZCurve.Evaluate(rawProgress);

	        // Blends each axis linearly between its endpoints. A curve value outside 0 to 1
	        // overshoots past FromScale or ToScale.
	        var scaleX = FromScale.x * (1.0f - xProgress) + ToScale.x * xProgress;
	        var scaleY = FromScale.y * (1.0f - yProgress) + ToScale.y * yProgress;
	        var scaleZ = FromScale.z * (1.0f - zProgress) + ToScale.z * zProgress;

            _target.localScale = new Vector3(scaleX, scaleY, scaleZ);
	    }
	}

    public override void DoRun()
    {
        _target = GetComponent<Transform>();

        _startTime = Time.time;

        if (Method == TweenMethod.To)
        {
            FromScale = _target.localScale;
        }

        if (Method == TweenMethod.From)
        {
            ToScale = _target.localScale;
        }

        // Set at once, so the object jumps to the start scale before the first Update frame.
        _target.localScale = FromScale;

        _isRunning = true;
    }
}
