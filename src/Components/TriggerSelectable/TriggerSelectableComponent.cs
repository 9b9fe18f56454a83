/*
 * Each frame, calls the OnSelected callback if one is set and the event system's currently
 * selected object is this component's own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.TriggerSelectable
{
    public class TriggerSelectableComponent : MonoBehaviour
    {
        public System.Action OnSelected;
        public Selectable Selectable;

        private void Start()
        {
        }

        private void Update()
        {
            if (OnSelected != null)
            {
                // This runs on every frame the selection stays here, not once when it arrives, so
                // handlers repeat for as long as this object stays selected.
                if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == gameObject)
                {
                    OnSelected();
                }
            }
        }
    }
}
