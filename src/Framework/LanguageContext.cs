/*
 * Process-wide holder of the current culture and its loaded LanguageDictionary, raising
 * PropertyChanged so listeners can refresh text when either changes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Assets.Scripts.Business;

namespace Assets.Scripts.Framework
{
	public sealed class LanguageContext : INotifyPropertyChanged
	{
		public static readonly LanguageContext Instance = new LanguageContext();

		private CultureInfo _cultureInfo;

		private LanguageDictionary _dictionary;

		private LanguageContext()
		{
		}

		public CultureInfo Culture
		{
			get
			{
				// An unset culture reads as the current UI culture.
				return this._cultureInfo ?? CultureInfo.CurrentUICulture;
			}
			set
			{
				if (value == null)
				{
					value = CultureInfo.CurrentUICulture;
				}
				// Setting the same culture again skips reloading and raises no event.
				if (object.Equals(value, this._cultureInfo))
				{
					return;
				}
				this._cultureInfo = value;
				// The dictionary is loaded and assigned before Culture is raised, so listeners
				// handling the Culture change already see the new Dictionary.
				LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(this._cultureInfo);
				languageDictionary.Load();
				this.Dictionary = languageDictionary;
				this.RaisePropertyChanged("Culture");
			}
		}

		public LanguageDictionary Dictionary
		{
			get
			{
				return this._dictionary;
			}
			set
			{
				// Null and the same instance are ignored, so no event fires for them.
				if (value == null || value == this._dictionary)
				{
					return;
				}
				this._dictionary = value;
				this.RaisePropertyChanged("Dictionary");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void RaisePropertyChanged(string property)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(property));
			}
		}
	}
}
