/*
 * Translates UI text whose content is a localization code of the form Group.Key, looked up in
 * LanguageDictionary. Each instance translates its own Text on Start. It remembers the original
 * code so later calls can translate again after a language change. Static helpers translate any
 * string, and TranslateAll re-translates every instance under a transform.
 */
using Assets.Scripts.Framework;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class LocalizationComponent : MonoBehaviour
    {
        /// <summary>
        /// Holds the original code, because the Text itself is overwritten by its translation.
        /// </summary>
        private string _code;
        private Text _text;

        public LocalizationComponent()
        {
        }

        // Use this for initialization
		public void Start()
		{
            Translate(false);
        }

        public void Translate(bool erase)
        {
            if (_text == null)
                _text = GetComponent<Text>();

            if(_text == null)
            {
                Debug.LogWarning("Pas de Text à traduire !!!");
                return;
            }

            // The first call caches the Text's content as the code, and later calls reuse it
            // because the Text now holds a translation. Passing erase re-reads the current text as
            // a new code.
            if (string.IsNullOrEmpty(_code) || erase)
                _code = _text.text;

            string[] codes = _code.Split('.');

            // Only text that splits into exactly two parts counts as a code:
            // "LogInPopup.BadApiKey" looks up group LogInPopup, key BadApiKey, while plain text or
            // "a.b.c" is left as is. An empty translation leaves the current text in place.
            if (codes.Length == 2)
            {
                string translation = LanguageDictionary.Current.Translate(codes [0], codes [1]);
                CheckTranslation(_code, translation);
                if (!string.IsNullOrEmpty(translation))
                    _text.text = translation;
            }
        }

        public static string TranslateText(string text)
        {
            if (string.IsNullOrEmpty (text))
                return string.Empty;

            string[] codes = text.Split('.');

            // Non-code text comes back unchanged, but for a code the dictionary's result is
            // returned directly, even if it is empty.
            if (codes.Length != 2)
                return text;

             string translation = LanguageDictionary.Current.Translate(codes [0], codes [1]);
			CheckTranslation (text, translation);
            return translation;
        }

        private static void CheckTranslation(string before, string after)
        {
        }

        public static string TranslateText(string text, CultureInfo culture)
        {
            if (string.IsNullOrEmpty (text))
                return string.Empty;

            string[] codes = text.Split('.');

            if (codes.Length != 2)
                return text;

            // Performs the same lookup against the dictionary for the given culture instead of the
            // current one.
            string translation = LanguageDictionary.GetDictionary(culture).Translate(codes [0], codes [1]);
            return translation;
        }

		void Update()
		{
			
		}

        public static void TranslateAll(Transform root)
        {
            // Passing true includes components on inactive children.
            var all = root.GetComponentsInChildren<LocalizationComponent>(true);

            foreach (var one in all)
                one.Translate(false);
        }
    }
}
