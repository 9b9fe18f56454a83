/*
 * Checks that "Section.Key" codes resolve through a dictionary registered for the current culture,
 * using a French dictionary built from inline XML. The first test compares direct TranslateText
 * results with what LocalizationComponent leaves on a Text; the second checks that a
 * LanguageContext whose culture is read before being set still gets that culture's dictionary.
 */
using System;
using System.Globalization;
using Assets.Scripts.Components;
using Assets.Scripts.Framework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Translation of "Section.Key" codes from a language file, and what a missing key gives.
    /// </summary>
    public class TranslationTests
    {
        [Fact]
        public void CodesAreTranslatedAndAMissingKeyKeepsTheCodeOnScreen()
        {
            StandIn.Reset();
            var french = new RessourceLanguageDictionnary(
                "<Language Culture=\"fr-FR\"><Messages><TimeOutRequest>La demande a expiré.</TimeOutRequest></Messages></Language>");
            french.Load();
            // The dictionary is registered under the culture named by the XML's Culture attribute,
            // and the loader is then set to that same name, fr-FR, so lookups can reach it.
            LanguageDictionary.RegisterDictionary(CultureInfo.GetCultureInfo(french.CultureName), french);
            LanguageLoader.SetCultureInfo(CultureInfo.CreateSpecificCulture("fr-FR"));

            Assert.Equal("La demande a expiré.", LocalizationComponent.TranslateText("Messages.TimeOutRequest"));
            // A missing key gives an empty string here, yet the Label below is expected to keep
            // its code on screen.
            Assert.Equal(string.Empty, LocalizationComponent.TranslateText("Messages.Unknown"));
            // Text that is not a code is expected back unchanged.
            Assert.Equal("Not a code", LocalizationComponent.TranslateText("Not a code"));

            var label = new GameObject("Label").AddComponent<Text>();
            label.text = "Messages.Unknown";
            label.gameObject.AddComponent<LocalizationComponent>();
            var known = new GameObject("Known").AddComponent<Text>();
            known.text = "Messages.TimeOutRequest";
            known.gameObject.AddComponent<LocalizationComponent>();
            StandIn.Step(0.1f);

            Assert.Equal("Messages.Unknown", label.text);
            Assert.Equal("La demande a expiré.", known.text);
        }

        [Fact]
        public void TheCultureReadBeforeItIsSetTakesItsDictionaryWhenSet()
        {
            // A context as at a start: a text is translated (the culture read) before the loader sets that culture.
            var context = (LanguageContext)Activator.CreateInstance(typeof(LanguageContext), true);
            var culture = context.Culture;
            // Setting the culture that was already read must still attach the dictionary
            // registered for it.
            context.Culture = culture;

            Assert.Same(LanguageDictionary.GetDictionary(culture), context.Dictionary);
        }
    }
}
