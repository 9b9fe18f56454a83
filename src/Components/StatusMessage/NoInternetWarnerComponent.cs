// Scene object that shows a warning while the internet check (RenvetecBusiness.IsInternetActive) fails.
using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.StatusMessage
{
    public class NoInternetWarnerComponent : MonoBehaviour
    {
        private const string MessageKey = "LogInPopup.NoInternet";

        /// <summary>A child shown only while offline (after Init); its Text gets the translated message.</summary>
        public GameObject Warning;

        private bool _started;

        private void Awake()
        {
            Warning.SetActive(false);
        }

        /// <summary>Called by RootController once the application has started.</summary>
        public void Init()
        {
            _started = true;
            Refresh();
        }

        private void Update()
        {
            if (_started)
            {
                Refresh();
            }
        }

        private void Refresh()
        {
            var offline = !RenvetecBusiness.Instance.IsInternetActive;
            if (Warning.activeSelf == offline)
            {
                return;
            }
            if (offline)
            {
                var text = Warning.GetComponentInChildren<Text>(true);
                var translation = LocalizationComponent.TranslateText(MessageKey);
                // Without a translation the text set in the scene stays.
                if (text != null && !string.IsNullOrEmpty(translation))
                {
                    text.text = translation;
                }
            }
            Warning.SetActive(offline);
        }
    }
}
