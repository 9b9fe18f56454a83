/*
 * Declares an empty MonoBehaviour and a serializable Style holding a name, a font and three string
 * arrays.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class StyleComponent : MonoBehaviour
    {
    }

    [System.Serializable]
    public class Style
    {
        public string Name;
        public Font Font;
        public string[] Component;
        public string[] Property;
        public string[] Value;
    }

}
