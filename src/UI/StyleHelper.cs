/*
 * Sets the default style's font on every active Text on this object and its children. It runs at
 * Start and, even in edit mode, once each time DoUpdate is ticked, because Update clears the flag.
 * Only the style's Font is used.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    [ExecuteInEditMode]
    public class StyleHelper : MonoBehaviour
    {
        public Style DefaultStyle;
        public bool DoUpdate;

        // Use this for initialization
        void Start()
        {
            Refresh();
        }
	
        // Update is called once per frame
        void Update ()
        {
            if (DoUpdate)
            {
                DoUpdate = false;
                Refresh();
            }
        }

        private void Refresh()
        {
            var itms = transform.GetComponentsInChildren<Text>();
            foreach (var itm in itms)
            {
                itm.font = DefaultStyle.Font;
            }

        }
    }

}
