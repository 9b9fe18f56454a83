/*
 * Naming popup. OnOk raises OnSubmit and then destroys the popup; since destruction happens at
 * frame end, listeners can still read Input. OnCancel only destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Assets.Scripts.Components.Popups
{
    public class SimpleNamer : MonoBehaviour
    {
        public Text Title;
        public Text PlaceHolder;

        public UnityEvent OnSubmit;

        public InputField Input;

        public void OnOk()
        {
            if (OnSubmit != null)
                OnSubmit.Invoke();
            Destroy(gameObject);
        }

        public void OnCancel()
        {
            Destroy(gameObject);
        }
    }
}
