/*
 * Describes one menu bar entry: its type, logo, label, and callbacks for clicks, text edits,
 * submits and toggles. IsOn and IsVisible are checks for on and visible state.
 */
namespace Assets.Scripts.Models.MenuBar
{
    using System;

    using UnityEngine.Events;

    public class MenuBarItem
    {
        public MenuBarItemTypes ItemType { get; set; }

        public string LogoResources { get; set; }

        public string Label { get; set; }

        public Action OnClick { get; set; }

        public UnityAction<string> OnEndEdit { get; set; }

        public UnityAction<bool> OnToggleValueChange { get; set; }

        public UnityAction<string> OnSubmit { get; set; }

        public Func<bool> IsOn { get; set; }

        public Func<bool> IsVisible;
    }
}
