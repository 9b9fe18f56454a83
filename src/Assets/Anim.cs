using System;
using UnityEngine;

namespace Assets
{
    /// <summary>
    /// Waits Delay seconds, then reports progress for Duration seconds, then calls OnFinish and
    /// removes itself.
    /// </summary>
    public class Anim : MonoBehaviour
    {
        private float _startTime;
        private bool _started;

        /// <summary>
        /// Оповестит, когда началась анимация
        /// </summary>
        public Action OnStart { get; set; }

        /// <summary>
        /// Оповестит о ходе анимации значением от 0 до 1
        /// </summary>
        public Action<float> OnProgress { get; set; }

        /// <summary>
        /// Оповестит, когда закончилась анимация И уничтожит её
        /// </summary>
        public Action OnFinish { get; set; }

        /// <summary>
        /// Продолжительность анимации в секундах
        /// </summary>
        public float Duration { get; set; }

        /// <summary>
        /// Задержка перед стартом анимации в секундах
        /// </summary>
        public float Delay { get; set; }

        private void Start()
        {
            _started = false;
            // Delay counts from the first frame this component runs, so callbacks and timings
            // should be set right after adding it.
            _startTime = Time.time;
        }

        private void Update()
        {
            var passedTime = Time.time - _startTime;
            if (!_started)
            {
                if (passedTime > Delay)
                {
                    if (OnStart != null)
                    {
                        OnStart();
                    }
                    _started = true;
                    // The clock restarts here, so later passedTime counts from the end of the
                    // delay.
                    _startTime = Time.time;
                }
            }
            else
            {
                if (passedTime >= Duration)
                {
                    if (OnFinish != null)
                    {
                        OnFinish();
                    }
                    // Removes only this component, not its GameObject.
                    Destroy(this);
                }
                else
                {
                    // Lerp clamps to 0..1, e.g. 0.5 s into a 2 s animation reports 0.25.
                    var progress = Mathf.Lerp(0.0f, 1.0f, passedTime / Duration);

                    if (OnProgress != null)
                    {
                        OnProgress(progress);
                    }
                }
            }
        }
    }
}
