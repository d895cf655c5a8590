/*
 * Shared translation source that XAML bindings read through its indexer. Lookups go to the
 * assigned delegate with the stored culture. Invalidate, called directly or when the delegate
 * reports updates, stores the culture and raises a change for "Item", the indexer's property name,
 * so indexer bindings refresh.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace TalreRen.Toolkit.XF.Resources.i18n
{
	public class Translator : INotifyPropertyChanged
	{
		static readonly Translator _uniqueInstance = new Translator();

		CultureInfo _cultureInfo;
		ITranslatorDelegate _translatorDelegate;

		public static Translator Instance => _uniqueInstance;

		public ITranslatorDelegate TranslatorDelegate
		{
			get => _translatorDelegate;
			// Moves the update subscription from the old delegate to the new one and then
			// refreshes bindings with the unchanged culture. Subscribing on a null value throws.
			set
			{
				if (_translatorDelegate != null) _translatorDelegate.TranslationUpdated -= OnTranslationUpdated;
				_translatorDelegate = value;
				_translatorDelegate.TranslationUpdated += OnTranslationUpdated;
				Invalidate(_cultureInfo);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Needs a delegate to be set first; the culture is null until Invalidate has been called
		/// with one.
		/// </summary>
		public string this[string text] => TranslatorDelegate.GetTranslationForKeyAndCulture(text, _cultureInfo);

		public void Invalidate(CultureInfo newCultureInfo)
		{
			_cultureInfo = newCultureInfo;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item"));
		}

		/// <summary>
		/// A delegate update keeps the current culture and only forces bindings to re-read.
		/// </summary>
		void OnTranslationUpdated(object sender, EventArgs a)
		{
			Invalidate(_cultureInfo);
		}
	}
}
