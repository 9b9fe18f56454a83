using Assets.Scripts.Components;
using Assets.Scripts.Helpers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Colours the Graphic on its object from ThemeColorManager.Instance.ThemesColor: SelectedColor
    /// while the ThemedButton above it is selected, DeselectedColor otherwise. Both name a Color
    /// field of ThemeColorHelper (e.g. "PopupSelect"); an empty name leaves the colour as it is.
    /// </summary>
    public class ThemeColorApplicator : MonoBehaviour
    {
        public string SelectedColor;
        public string DeselectedColor;

        private void Start()
        {
            var button = GetComponentInParent<Selectable>();
            if (button != null && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == button.gameObject)
            {
                ShowSelectedColor();
            }
            else
            {
                ShowDeselectedColor();
            }
        }

        public void ShowSelectedColor()
        {
            Apply(SelectedColor);
        }

        public void ShowDeselectedColor()
        {
            Apply(DeselectedColor);
        }

        private void Apply(string colorName)
        {
            var graphic = GetComponent<Graphic>();
            var field = string.IsNullOrEmpty(colorName) ? null : typeof(ThemeColorHelper).GetField(colorName);
            if (graphic != null && field != null && field.FieldType == typeof(Color)
                && ThemeColorManager.Instance != null && ThemeColorManager.Instance.ThemesColor != null)
            {
                graphic.color = (Color)field.GetValue(ThemeColorManager.Instance.ThemesColor);
            }
        }
    }
}
