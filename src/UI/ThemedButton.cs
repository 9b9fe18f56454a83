/*
 * Extends Button so that selecting or deselecting it also makes each ThemeColorApplicator on it or
 * its children switch colour. The base handler runs first, so the button's own transition still
 * happens.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class ThemedButton : Button
    {
        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);

            foreach (var itm in GetComponentsInChildren<ThemeColorApplicator>())
            {
                itm.ShowSelectedColor();
            }
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);

            foreach (var itm in GetComponentsInChildren<ThemeColorApplicator>())
            {
                itm.ShowDeselectedColor();
            }
        }
    }
}
