/*
 * Drifts a UI element across the screen from left to right at a random height and speed. After
 * each pass it waits up to ten seconds and starts again from just off the left edge. Start
 * launches the first pass through the InitMove coroutine. Update eases the X position while _ready
 * is set and launches InitMove again once the element passes the end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Animations
{
    public class RandomMoveFromAToB : MonoBehaviour
    {
        private float _startPositionX;
        private float _startPositionY;
        private float _endPosition;
        private float _speedAjust;

        private bool _ready = false;

        private RectTransform _rect;
        private Image _image;
        private void Start()
        {
            _image = gameObject.GetComponent<Image>();
            _rect = gameObject.GetComponent<RectTransform>();

            StartCoroutine(InitMove(false));
        }

        private void Update()
        {

            if(_ready)
            {

                // Easing toward a point 1000 beyond the end makes the position actually pass
                // _endPosition in finite time, because Lerp alone only approaches its target.
                _startPositionX = Mathf.Lerp(_startPositionX, _endPosition+1000, Time.deltaTime * _speedAjust);
                _rect.position = new Vector3(_startPositionX, _startPositionY);

                if(_startPositionX > _endPosition)
                {
                    StartCoroutine(InitMove(false));
                }

            }
        }

        IEnumerator InitMove(bool firstStart)
        {
            // This is cleared before the first yield, so Update stops moving the element and
            // cannot start a second coroutine while this one waits.
            _ready = false;

            if (!firstStart)
            {

                _startPositionX = 0 - _rect.rect.width;
                _endPosition = Screen.width + _rect.rect.width;


            }
            else
            {
                _startPositionX = Random.Range(0 - _rect.rect.width, Screen.width);
                _endPosition = Screen.width + _rect.rect.width;
            }

            _startPositionY = Random.Range(0, Screen.height);
            _speedAjust = Random.Range(0.005f, 0.05f);

            if (!firstStart)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 10f));
            }

            _ready = true;
        }

    }
}
