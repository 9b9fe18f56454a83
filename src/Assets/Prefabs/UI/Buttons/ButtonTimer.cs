/*
 * Counts down on a button, clicks it automatically when the time runs out, and shows the remaining
 * seconds in a Text. Init must configure it before Start runs. Update recomputes the remaining
 * time from the start timestamp each frame, and any key press can cancel the countdown without
 * clicking.
 */
using System;
using Assets.Scripts.Models.Buttons;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs.UI.Buttons
{
    [RequireComponent(typeof (Button))]
    public class ButtonTimer : MonoBehaviour
    {
        public Text CountDownText;
        public float Timer;
        private float _startTime;
        private float _curr;
        private Button _targetButton;
        private string _initialText;
        public bool CancelOnAnyPress = true;
        private string _countdownText;
        private bool _isInit;

        private void Start()
        {
            // Init has to be called first, for example straight after AddComponent, or the
            // component throws on its first frame.
            if (!_isInit) throw new Exception("NOT INITED ERROR");

            _startTime = Time.time;
            _curr = Timer;
            _targetButton = GetComponent<Button>();

            // Falls back to the button's child Text and saves its caption so it can be restored at
            // the end. When Init supplies a target, no caption is saved and the text is hidden
            // instead.
            if (CountDownText == null)
            {
                CountDownText = _targetButton.GetComponentInChildren<Text>();
                _initialText = CountDownText.text;
            }
        }

        public float TimerState
        {
            get
            {
                return _curr;
            }
        }

        public void Init(ButtonTimerModel buttonTimerModel)
        {
            Timer = buttonTimerModel.TimerValue;
            CancelOnAnyPress = buttonTimerModel.CancelOnAnyButtonPress;
            _countdownText = buttonTimerModel.CountDownLabel;
            CountDownText = buttonTimerModel.CountDownTarget;
            _isInit = true;
        }

        private void Update()
        {
            // Once _curr is at or below zero, whether the countdown ended or was cancelled,
            // nothing runs again. A Timer of 0 or less never clicks.
            if (_curr <= 0) return;

            _curr = Timer - (Time.time - _startTime);
            UpdateTimer();

            if (_curr <= 0) TimerEnd();

            if (CancelOnAnyPress && Input.anyKeyDown)
                CancelTimer();
        }

        private void CancelTimer()
        {
            _curr = 0;
            UpdateTimer();
        }

        private void UpdateTimer()
        {
            if (CountDownText != null)
            {
                if (_curr > 0)
                {
                    // The label is a format string with {0} standing for whole seconds, so 2.6
                    // seconds left shows as 3.
                    CountDownText.text = String.Format(_countdownText, _curr.ToString("0"));
                    CountDownText.gameObject.SetActive(true);
                }
                else
                {
                    if (String.IsNullOrEmpty(_initialText))
                    {
                        CountDownText.gameObject.SetActive(false);
                    }
                    else
                    {
                        CountDownText.text = _initialText;
                    }
                }
            }
        }

        private void TimerEnd()
        {
            if (_targetButton.onClick != null)
                _targetButton.onClick.Invoke();
        }
    }
}
