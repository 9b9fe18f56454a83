using System.Collections.Generic;
using Assets.Scripts.Components.AutoUI;
using UnityEngine;

namespace Assets.Scripts.Components.Settings
{
    /// <summary>
    /// Settings screen holding its SettingsAutoUiView pages: each page is initialised from it at
    /// start, and Save has every page write its values back.
    /// </summary>
    public class SettingsComponent : MonoBehaviour
    {
        public List<SettingsAutoUiView> Views = new List<SettingsAutoUiView>();

        private void Start()
        {
            foreach (var view in Views)
            {
                view.Init(this);
            }
        }

        public void Save()
        {
            foreach (var view in Views)
            {
                view.Save();
            }
        }
    }
}
