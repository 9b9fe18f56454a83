/*
 * Registers one LanguageDictionary per XML asset in the Resources Languages folder, then selects a
 * culture for LanguageContext. A file of the same name under BusinessPath's language path takes
 * precedence over the bundled asset, so its text is used instead.
 */
using System;
using System.Globalization;
using System.IO;
using Assets.Scripts.Business;
using UnityEngine;

namespace Assets.Scripts.Framework
{
	public static class LanguageLoader
	{
		public static void LoadRessource()
		{
			TextAsset[] allXmlFiles = Resources.LoadAll<TextAsset>("Languages");
			foreach (var xmlFile in allXmlFiles)
			{
				if (xmlFile.name == "hi-IN")
				{
					continue;
				}
				string path = BusinessPath.GetLanguageFile(xmlFile.name + ".xml");
				RessourceLanguageDictionnary resource;
				if (File.Exists(path))
				{
					string data = File.ReadAllText(path);
					resource = new RessourceLanguageDictionnary(data);
				}
				else
				{
					resource = new RessourceLanguageDictionnary(xmlFile.ToString());
				}
				resource.Load();
				try
				{
					// If resolving the culture or registering fails, a warning is logged and that
					// language is skipped; the asset is still unloaded.
					LanguageDictionary.RegisterDictionary(CultureInfo.GetCultureInfo(resource.CultureName), resource);
				}
				catch (Exception)
				{
					Debug.LogWarning("Culture info not supported : " + resource.CultureName);
				}
				Resources.UnloadAsset(xmlFile);
			}

			// Selection runs after all assets are registered, so the current culture's dictionary
			// can be found.
			LanguageLoader.SetCultureInfo(CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Falls back to en-US when no RessourceLanguageDictionnary is registered for the requested
		/// culture.
		/// </summary>
		public static void SetCultureInfo(CultureInfo culture)
		{
			var result = LanguageDictionary.GetDictionary(culture) as RessourceLanguageDictionnary;
			if (result != null)
				LanguageContext.Instance.Culture = culture;
			else
				LanguageContext.Instance.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US"); 
		}

	}
}
