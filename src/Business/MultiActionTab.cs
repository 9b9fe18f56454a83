/*
 * Plain settable description of one tab: header text, icon, whether its choices show, a callback
 * given the chosen string, its UI elements and a default-tab flag.
 */
using System;
using Assets.Scripts.Components.Elements;

namespace Assets.Scripts.Business
{
    public class MultiActionTab
    {
        public MultiActionTab()
        {
        }

        public string Header { get; set; }
        public string Icon { get; set; }
        public bool IsChoicesVisible { get; set; }
        public Action<string> OnSelectChoiceAction { get; set; }
        public UiElement[] ActionElements { get; set; }
        public bool IsDefaultTab { get; set; }
    }
}
