using System;
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class GestureRecognizer : TouchReceiver {

        public float GestureMoveThreshold = 20;
        public float GestureTimeThreshold = 2.0f;
        public float GestureSpeedThreshold = 100;
        public Action OnUpGesture;
        public Action OnDownGesture;
        public Action OnLeftGesture;
        public Action OnRightGesture;

        private int _currentTouchFingerId = -1;
        private float _initialTouchTime;
        private Vector2 _initialTouchPosition;
        public Vector2 FingerMoveVector;
        public float XVelocity;
        public float YVelocity;
        private bool _gestureAlreadyReceived;

        // Use this for initialization
        void Start () {
            Init();
            OnTouchMove = touch => {
                if (!_gestureAlreadyReceived)
                    _gestureAlreadyReceived = CheckGestureMove();
            };
            OnTouchEnd = touch =>
            {
                if (!_gestureAlreadyReceived)
                    CheckGestureOnEnd();
            };
            OnTouchCancelled = touch =>
            {
                if (!_gestureAlreadyReceived)
                    CheckGestureOnEnd();
            };
        }
	

        // Update is called once per frame
        void Update () {

#if (UNITY_ANDROID || UNITY_IOS) && !UNITY_EDITOR
        if (Input.touchCount > 0)
            {
                foreach (var touch in Input.touches)
                {
                    if (_currentTouchFingerId == -1)
                    {
                        _initialTouchPosition = touch.position;
                        _currentTouchFingerId = touch.fingerId;
                        _initialTouchTime = Time.time;
                    }

                    if (_currentTouchFingerId == touch.fingerId)
                        FingerMoveVector = touch.position - _initialTouchPosition;

                    switch (touch.phase)
                    {
                        case UnityEngine.TouchPhase.Ended:
                            ResetTouch();
                            break;
                        case UnityEngine.TouchPhase.Canceled:
                            ResetTouch();
                            break;
                    }
                }
            }
#endif
        }

        private void ResetTouch()
        {
            _currentTouchFingerId = -1;
            _initialTouchTime = -1;
            _gestureAlreadyReceived = false;
            FingerMoveVector = new Vector2();
        }

        private bool CheckGestureMove()
        {
            var timeElapsed = Time.time - _initialTouchTime;

            if (timeElapsed < 0.2f)
                return false;

            if (timeElapsed > GestureTimeThreshold)
                return false;

            if (Mathf.Abs(FingerMoveVector.x) < Mathf.Abs(FingerMoveVector.y))
            {
                YVelocity = FingerMoveVector.y/timeElapsed;

                if (YVelocity > GestureSpeedThreshold)
                {
                    if (OnUpGesture != null)
                    {
                        OnUpGesture();
                        return true;
                    }
                }
                else if (YVelocity < -GestureSpeedThreshold)
                {
                    if (OnDownGesture != null)
                    {
                        OnDownGesture();
                        return true;
                    }
                }
            }
            else
            {
                XVelocity = FingerMoveVector.x/timeElapsed;

                if (XVelocity < -GestureSpeedThreshold)
                {
                    if (OnLeftGesture != null)
                    {
                        OnLeftGesture();
                        return true;
                    }
                }
                else if (XVelocity > GestureSpeedThreshold)
                {
                    if (OnRightGesture != null)
                    {
                        OnRightGesture();
                        return true;
                    }
                }
            }
            return false;
        }



        private bool CheckGestureOnEnd ()
        {
            var catchOnUp = false;
            if (Mathf.Abs(FingerMoveVector.x) < Mathf.Abs(FingerMoveVector.y))
            {
                if (FingerMoveVector.y > GestureMoveThreshold && (Time.time - _initialTouchTime) < GestureTimeThreshold)
                {
                    if (OnUpGesture != null)
                    {
                        OnUpGesture();
                        return true;
                    }
                    catchOnUp = true;
                }
                if (FingerMoveVector.y < -GestureMoveThreshold && (Time.time - _initialTouchTime) < GestureTimeThreshold)
                {
                    if (OnDownGesture != null)
                    {
                        OnDownGesture();
                        return true;
                    }
                    catchOnUp = true;
                }

                return catchOnUp;

            }

            if (FingerMoveVector.x < -GestureMoveThreshold && (Time.time - _initialTouchTime) < GestureTimeThreshold)
            {
                if (OnLeftGesture != null)
                {
                    OnLeftGesture();
                    return true;
                }
                catchOnUp = true;
            }
            if (FingerMoveVector.x > GestureMoveThreshold && (Time.time - _initialTouchTime) < GestureTimeThreshold)
            {
                if (OnRightGesture != null)
                {
                    OnRightGesture();
                    return true;
                }
                catchOnUp = true;

            }

            return catchOnUp;





        }

    }
}
