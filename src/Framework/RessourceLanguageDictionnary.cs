// A language dictionary read from the XML text of a language file.
// Format: the root names the culture; each child element is a section, each of its children a key:
//   <Language Culture="fr-FR">
//     <Messages>
//       <TimeOutRequest>La demande a expiré.</TimeOutRequest>
//     </Messages>
//   </Language>
// gives Translate("Messages", "TimeOutRequest") == "La demande a expiré." (the code "Messages.TimeOutRequest").
using System.Xml;
using System.Xml.Linq;

namespace Assets.Scripts.Framework
{
    public class RessourceLanguageDictionnary : LanguageDictionary
    {
        private string _xml;

        public RessourceLanguageDictionnary(string xml)
        {
            _xml = xml;
        }

        /// <summary>The root's Culture attribute (e.g. "fr-FR"), known after Load; null if the file is unreadable.</summary>
        public string CultureName { get; private set; }

        /// <summary>Parses the text once; an unreadable file leaves the dictionary empty.</summary>
        public override void Load()
        {
            if (_xml == null)
            {
                return;
            }
            try
            {
                var root = XDocument.Parse(_xml).Root;
                CultureName = (string)root.Attribute("Culture");
                foreach (var section in root.Elements())
                {
                    foreach (var entry in section.Elements())
                    {
                        Add(section.Name.LocalName, entry.Name.LocalName, entry.Value);
                    }
                }
            }
            catch (XmlException e)
            {
                Debug.LogWarning("Language file not readable: " + e.Message);
            }
            _xml = null;
        }
    }
}
