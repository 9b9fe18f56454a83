/*
 * Tweens the color of this GameObject's Image in the same way: DoRun fixes From, To and the start
 * time, and each Update lerps all four channels by the curve value until Duration has elapsed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenImageColor : Tween
{
    public bool RunNow;    
    public AnimationCurve Curve;
    public float Duration;

    public Color From;
    public Color To;
    
    public TweenMethod Method;

    private float _startTime;
    private bool _isRunning;
    
    private Image _target;

    public Image Target
    {
        get { return _target; }
    }


    private void Start()
    {
        _target = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (RunNow)
        {
            RunNow = false;
            DoRun();
        }
        if (_isRunning)
        {
            // Fraction of Duration elapsed, so 1 second into a 2 second tween gives 0.5; past 1
            // the tween ends, and OnCompleted fires before the final color is applied.
            float f = (Time.time - _startTime)/Duration;
            if (f > 1f)
            {
                _isRunning = false;
                f = 1f;

                if (OnCompleted != null)
                {
                    OnCompleted.Invoke();
                }
            }
            float start2end = Curve.Evaluate(f);
            // Mathf.Lerp clamps its parameter to 0..1, so curve values outside that range cannot
            // overshoot the endpoint colors.
            float a = Mathf.Lerp(From.a, To.a, start2end);
            float r = Mathf.Lerp(From.r, To.r, start2end);
            float g = Mathf.Lerp(From.g, To.g, start2end);
            float b = Mathf.Lerp(From.b, To.b, start2end);

            _target.color = new Color(r,g,b,a);
        }

    }

    public override void DoRun()
    {
        _target = GetComponent<Image>();
        _startTime = Time.time;

        if (Method == TweenMethod.To)
        {
            From = _target.color;
        }

        if (Method == TweenMethod.From)
        {
            To = _target.color;
        }
        
        _target.color = From;
        _isRunning = true;
    }
}
