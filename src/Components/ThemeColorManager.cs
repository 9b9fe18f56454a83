// Scene singleton that holds the colour theme (a ThemeColorHelper asset) read by the themed views.
using Assets.Scripts.Helpers;
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class ThemeColorManager : MonoBehaviour
    {
        private static ThemeColorManager _instance;

        public ThemeColorHelper ThemesColor;

        /// <summary>
        /// The scene's manager, created when the scene has none; a manager without a theme asset gets
        /// a new blank ThemeColorHelper, so ThemesColor is never null.
        /// </summary>
        public static ThemeColorManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject(nameof(ThemeColorManager)).AddComponent<ThemeColorManager>();
                }
                if (_instance.ThemesColor == null)
                {
                    _instance.ThemesColor = ScriptableObject.CreateInstance<ThemeColorHelper>();
                }
                return _instance;
            }
        }

        private void Awake()
        {
            _instance = this;
        }
    }
}
