/*
 * At Start, casts the chosen glyph enum value to a char and writes that one character into the
 * sibling Text component.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    internal class GlyphToText : MonoBehaviour
    {
        [Header("Valeur glyphe à assigner pour le component Text")]
        public GlyphIconEnum GlyphToAssign;

        private void Start()
        {
            GetComponent<Text>().text = ((char) GlyphToAssign).ToString();
        }
    }
}
