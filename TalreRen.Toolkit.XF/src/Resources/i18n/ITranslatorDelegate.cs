using System;
using System.Globalization;

namespace TalreRen.Toolkit.XF.Resources.i18n
{
    /// <summary>
    /// Source of translated texts, telling when its translations change.
    /// </summary>
    public interface ITranslatorDelegate
    {
        event EventHandler TranslationUpdated;

        string GetTranslationForKeyAndCulture(string key, CultureInfo culture);
    }
}
