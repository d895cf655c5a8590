/*
 * Lets callers test whether a culture can be localized, then map it.
 */
using System.Globalization;

namespace Common.Helper {
    public interface ICultureInfoLocalizer {
        bool CanLocalize(CultureInfo cultureInfo);
        CultureInfo Localize(CultureInfo cultureInfo);
    }

}
