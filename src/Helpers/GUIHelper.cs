/*
 * Creates UI objects under a parent and loads theme settings and prefabs from Resources. Theme
 * lookups build a path from the current theme in RenvetecBusiness settings and retry the same name
 * under the Default theme when nothing is found there. Each loader catches any exception, logs the
 * path it last built, and returns null.
 */
using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Helpers
{
    internal class GUIHelper
    {
        private const string Default = "Default";
        public GUIHelper()
        {
        }

        public static GameObject Instanciate(GameObject prefab, GameObject parent)
        {
            if(prefab == null)
            {
                return null;
            }
            GameObject instance = Object.Instantiate(prefab);
            // worldPositionStays false keeps the prefab's local position, rotation and scale
            // relative to the new parent.
            instance.transform.SetParent(parent.transform, false);
            return instance;
        }

        public static T Instanciate<T>(GameObject prefab, GameObject parent)
        {
            if (prefab == null)
            {
                return default(T);
            }
            GameObject instance = Object.Instantiate(prefab);
            instance.transform.SetParent(parent.transform, false);
            // GetComponent returns null when the instance has no component of type T, even though
            // the object was still created.
            return instance.GetComponent<T>();
        }

        /// <summary>
        /// Builds an empty UI object: adding RectTransform replaces the plain Transform, and
        /// CanvasRenderer lets UI graphics added later be drawn.
        /// </summary>
        public static GameObject Instanciate(GameObject parent)
        {
            GameObject instance = new GameObject();
            instance.AddComponent<RectTransform>();
            instance.AddComponent<CanvasRenderer>();
            instance.transform.SetParent(parent.transform,false);
            return instance;
        }
        
        public static TextAsset GetThemedTextAsset(string textAsset)
        {
            string path = string.Empty;
            try
            {
                path = string.Format("Themes/{0}/ThemeSettings/{1}",RenvetecBusiness.Instance.Settings.Theme,textAsset);
                var value = Resources.Load<TextAsset>(path);
                // A null result means no text asset of that name exists under the current theme.
                if (value == null)
                {
                    path = string.Format("Themes/{0}/ThemeSettings/{1}", Default, textAsset);
                    value = Resources.Load<TextAsset>(path);
                }
                return value;
            }
            catch (System.Exception)
            {
                // path is empty here when building it threw, for example when the theme setting
                // could not be read.
                Debug.Log("Unable to find " + path);
                return null;
            }
        }

        public static TextAsset[] GetThemedTextAssets()
        {
            string path = string.Empty;
            try
            {
                path = string.Format("Themes/{0}/ThemeSettings", RenvetecBusiness.Instance.Settings.Theme);
                var values = Resources.LoadAll<TextAsset>(path);
                // An empty array means the current theme folder has no text assets, so the whole
                // Default set is loaded instead.
                if (values == null || values.Length == 0)
                {
                    path = string.Format("Themes/{0}/ThemeSettings", Default);
                    values = Resources.LoadAll<TextAsset>(path);
                }
                return values;
            }
            catch (System.Exception)
            {
                Debug.Log("Unable to find " + path);
                return null;
            }
        }

        /// <summary>
        /// No theme folder or fallback: returns null when nothing exists at Prefabs/ plus the given
        /// name.
        /// </summary>
        public static GameObject GetPrefab(string prefab)
        {
            string path = string.Empty;
            try
            {
                path = string.Format("Prefabs/{0}",prefab);
                var value = Resources.Load<GameObject>(path);
                return value;
            }
            catch (System.Exception)
            {
                Debug.Log("Unable to find " + path);
                return null;
            }
        }
    }
}
