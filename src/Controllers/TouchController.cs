/*
 * Routes touch input to TouchReceiver components by raycasting through the EventSystem each frame,
 * following only one finger at a time. Update picks the followed finger, raycasts at its position
 * and hands the hits to AnalyseRaycastResults. AnalyseRaycastResults records each receiver that
 * accepts the touch and calls the callback for the touch phase. After the loop,
 * CheckPreviousReceivers compares this frame's receivers with the last frame's and sends
 * OnFingerOut to any receiver the finger has left.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Components;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers
{
    public class TouchController : MonoBehaviour
    {
        /// <summary>
        /// Recherche la présence de TouchReceiver dans l'objet touché
        /// </summary>

        #region Membres

        private int _currentTouchFingerId = -1;
        
        /// <summary>
        /// Receivers hit in the last frame that had touches, each with the touch that hit it. Null
        /// until the first such frame; CheckPreviousReceivers runs only after Update assigns it.
        /// </summary>
        private Dictionary<TouchReceiver, Touch> _previousReceivers;
        private Dictionary<TouchReceiver, Touch> _currentReceivers;

        #endregion

        #region Propriétés

        /// <summary>
        /// Assigned in Start, so Instance is null before this component has started.
        /// </summary>
        private static TouchController _instance;
        public static TouchController Instance
        {
            get { return _instance; }
        }

        #endregion

        #region Méthodes Unity

        private void Start()
        {
            _instance = this;

            _currentReceivers = new Dictionary<TouchReceiver, Touch>();
        }

        // Input.touches changes once a rendered frame, so the touches are read once a frame: each
        // phase is seen once, whatever the number of physics steps in that frame.
        private void Update()
        {
            // With no touches nothing runs, so both receiver maps keep their state until the next
            // frame that has touches.
            if (Input.touchCount > 0)
            {
                _previousReceivers = _currentReceivers;
                _currentReceivers = new Dictionary<TouchReceiver, Touch>();

                foreach (var touch in Input.touches)
                {
                    // The first touch seen while no finger is followed becomes the followed one.
                    // Example: with fingers 0 and 1 down, finger 0 is taken and finger 1 is
                    // skipped until finger 0 ends or is cancelled.
                    if (_currentTouchFingerId == -1)
                        _currentTouchFingerId = touch.fingerId;

                    if (_currentTouchFingerId != touch.fingerId)
                        continue;

                    List<RaycastResult> results = new List<RaycastResult>();
                    PointerEventData pointer = new PointerEventData(EventSystem.current)
                    {
                        position = touch.position
                    };

                    EventSystem.current.RaycastAll(pointer, results);
                    AnalyseRaycastResults(results, touch);

                    switch (touch.phase)
                    {
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            // Freed after the ended touch has been dispatched, so receivers still
                            // get OnTouchEnd or OnTouchCancelled for it.
                            _currentTouchFingerId = -1;
                            break;
                    }
                }
                // Compares against the map filled during this frame's loop, so a receiver is
                // counted as hit only if the followed finger is over it now.
                CheckPreviousReceivers();
            }
        }
        #endregion

        #region Méthodes Privées
        /// <summary>
        /// Walks the hits in the order RaycastAll returns them. A receiver with StopRaycast ends
        /// the search, so later receivers and hits get nothing this frame.
        /// </summary>
        private void AnalyseRaycastResults(List<RaycastResult> overlayResults, Touch touch)
        {
            TouchReceiver[] receivers = null;
            foreach (var rayResult in overlayResults)
            {
                // On remonte d'un cran pour accéder au parent car c'est le collider qui est touché. En effet le retour du RaycastResult ce limite au parent du collider
                if (rayResult.gameObject != null && rayResult.gameObject.tag == "Collider")
                {
                    // Receivers sit on the parent of the object tagged "Collider", so the lookup
                    // goes one level up.
                    receivers = rayResult.gameObject.transform.parent.GetComponents<TouchReceiver>();

                    if (receivers == null || !receivers.Any())
                        continue;

                    foreach (var receiver in receivers)
                    {
                        if (isValidReceiver(receiver))
                        {
                            // isValidReceiver has already ruled out a key that is in the map,
                            // which Dictionary.Add would throw on.
                            _currentReceivers.Add(receiver, touch);
                            //On active le touchReceiver
                            ActivateReceiver(receiver, touch);
                            if (receiver.StopRaycast)
                                return;
                        }

                    }
                }
            }
        }

        private void CheckPreviousReceivers()
        {
            foreach (var previousReceiver in _previousReceivers)
            {
                // A null OnFingerOut is skipped. The touch passed is the one from the last frame
                // that hit the receiver.
                if (!_currentReceivers.ContainsKey(previousReceiver.Key) && previousReceiver.Key.OnFingerOut != null)
                {
                    previousReceiver.Key.OnFingerOut(previousReceiver.Value);
                }
            }
        }

        /// <summary>
        /// Calls the single callback that matches the touch phase and skips callbacks that are not
        /// set.
        /// </summary>
        private void ActivateReceiver(TouchReceiver receiver, Touch touch)
        {
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    if (receiver.OnTouchBegin != null)
                    {
                        receiver.OnTouchBegin(touch);
                    }
                    break;
                case TouchPhase.Stationary:
                    if (receiver.OnTouchStationary != null)
                    {
                        receiver.OnTouchStationary(touch);
                    }
                    break;
                case TouchPhase.Moved:
                    if (receiver.OnTouchMove != null)
                    {
                        receiver.OnTouchMove(touch);
                    }
                    break;
                case TouchPhase.Ended:
                    if (receiver.OnTouchEnd != null)
                    {
                        receiver.OnTouchEnd(touch);
                    }
                    break;
                case TouchPhase.Canceled:
                    if (receiver.OnTouchCancelled != null)
                    {
                        receiver.OnTouchCancelled(touch);
                    }
                    break;
            }
        }

        public bool isValidReceiver(TouchReceiver receiver)
        {
            // Accepts a receiver only if it is not null, has not been recorded this frame and
            // reports focus through HasFocus.
            return receiver != null && !_currentReceivers.ContainsKey(receiver) && receiver.HasFocus();
        }
        #endregion

    }
}
