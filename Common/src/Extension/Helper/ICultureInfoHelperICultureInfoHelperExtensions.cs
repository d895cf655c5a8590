/*
 * Returns the culture produced by the helper's TryLocalize when it succeeds, and the original
 * culture unchanged when it fails.
 */
using Common.Contract.Helper;
using System.Globalization;

namespace Common.Extension.Helper
{
    public static class ICultureInfoHelperICultureInfoHelperExtensions
    {
        public static CultureInfo Localize(this CultureInfo cultureInfo, ICultureInfoHelper cultureInfoHelper)
        {
            return cultureInfoHelper.TryLocalize(cultureInfo, out var localizedCultureInfo) ? localizedCultureInfo : cultureInfo;
        }
    }
}
