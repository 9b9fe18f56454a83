// The translations of one culture, and the registry of the dictionaries of every culture.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// Translate(section, key) gives the text of "Section.Key", or an empty string when the entry is
    /// missing (LocalizationComponent then keeps the key). A culture without its own dictionary gets
    /// one of the same language, otherwise an empty one.
    /// </summary>
    public class LanguageDictionary
    {
        private static readonly Dictionary<CultureInfo, LanguageDictionary> _registered = new Dictionary<CultureInfo, LanguageDictionary>();
        private static readonly LanguageDictionary _empty = new LanguageDictionary();

        private readonly Dictionary<string, string> _entries = new Dictionary<string, string>();

        public static LanguageDictionary Current => LanguageContext.Instance.Dictionary ?? GetDictionary(LanguageContext.Instance.Culture);

        public static void RegisterDictionary(CultureInfo culture, LanguageDictionary dictionary)
        {
            _registered[culture] = dictionary;
        }

        public static LanguageDictionary GetDictionary(CultureInfo culture)
        {
            if (_registered.TryGetValue(culture, out var dictionary))
            {
                return dictionary;
            }
            return _registered.FirstOrDefault(p => p.Key.TwoLetterISOLanguageName == culture.TwoLetterISOLanguageName).Value ?? _empty;
        }

        /// <summary>The registered cultures, in the order they were registered.</summary>
        public static IEnumerable<CultureInfo> GetLanguages()
        {
            return _registered.Keys.ToList();
        }

        public virtual void Load()
        {
        }

        public string Translate(string section, string key)
        {
            return _entries.TryGetValue(section + "." + key, out var text) ? text : string.Empty;
        }

        protected void Add(string section, string key, string text)
        {
            _entries[section + "." + key] = text;
        }
    }
}
