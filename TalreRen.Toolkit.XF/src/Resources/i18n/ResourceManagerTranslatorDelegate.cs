/*
 * Adapts a .NET ResourceManager to ITranslatorDelegate, so string lookups go to resource sets for
 * the requested culture. From builds the manager from a type, using its full name as the base name
 * and its assembly as the source.
 */
using System;
using System.Globalization;
using System.Resources;

namespace TalreRen.Toolkit.XF.Resources.i18n
{
	public class ResourceManagerTranslatorDelegate : ITranslatorDelegate
	{
		readonly ResourceManager _resourceManager;

		public ResourceManagerTranslatorDelegate(ResourceManager resourceManager)
		{
			_resourceManager = resourceManager ?? throw new ArgumentNullException(nameof(resourceManager));
		}

		public event EventHandler TranslationUpdated;

		/// <summary>
		/// ResourceManager.GetString returns null for a missing key and uses the current UI culture
		/// when culture is null.
		/// </summary>
		public string GetTranslationForKeyAndCulture(string key, CultureInfo culture) => _resourceManager.GetString(key, culture);

		public static ResourceManagerTranslatorDelegate From(Type stingResourceType)
		{
			return new ResourceManagerTranslatorDelegate(new ResourceManager(stingResourceType.FullName, stingResourceType.Assembly));
		}
	}
}
