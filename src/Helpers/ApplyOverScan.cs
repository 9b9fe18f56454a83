/*
 * Unity component that, when ForceOverScan is set, shrinks its RectTransform's sizeDelta by 200 in
 * both width and height once at start.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public class ApplyOverScan : MonoBehaviour
    {
        public bool ForceOverScan;

        private RectTransform _rectTransform;

        // Use this for initialization
        private void Start ()
        {
            if (ForceOverScan)
            {
                _rectTransform = GetComponent<RectTransform>();

                // Runs only once, in Start, so later changes to the size are not adjusted again.
                // If there is no RectTransform, this line throws.
                _rectTransform.sizeDelta = new Vector3(_rectTransform.sizeDelta.x - 200, _rectTransform.sizeDelta.y - 200, 0);
            }
        }

        // Update is called once per frame
        private void Update () {
        
        }
    }
}
