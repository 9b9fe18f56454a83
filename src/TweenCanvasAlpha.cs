/*
 * Fades the CanvasGroup on this GameObject: DoRun picks the start and end alpha and records the
 * start time, then Update maps elapsed time through AlphaCurve each frame until Duration has
 * passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenCanvasAlpha : Tween
{
    /// <summary>
    /// Set in the Inspector to start the fade on the next Update; cleared as soon as it fires.
    /// </summary>
    public bool RunNow;
    public float FromAlpha;
    public float ToAlpha;

    public AnimationCurve AlphaCurve;

    public TweenMethod Method;


    public float Duration;

    private float _startTime;
    private bool _isRunning;

    private CanvasGroup _target;

    private void Start()
    {
        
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
            float f = (Time.time - _startTime) / Duration;
            if (f > 1f)
            {
                _isRunning = false;
                f = 1f;

                if (OnCompleted != null)
                {
                    OnCompleted.Invoke();
                }
            }
            float start2end = AlphaCurve.Evaluate(f);
            // Blends by the curve value without clamping; with FromAlpha 0.2, ToAlpha 1 and a
            // curve value of 0.5, alpha is 0.6.
            float alpha = FromAlpha * (1f - start2end) + ToAlpha * start2end;
            _target.alpha = alpha;
        }

    }

    public override void DoRun()
    {
        _target = GetComponent<CanvasGroup>();
        _startTime = Time.time;

        if (Method == TweenMethod.To)
        {
            FromAlpha = _target.alpha;
        }

        if (Method == TweenMethod.From)
        {
            ToAlpha = _target.alpha;
        }

        _target.alpha = FromAlpha;
        _isRunning = true;
    }
}
