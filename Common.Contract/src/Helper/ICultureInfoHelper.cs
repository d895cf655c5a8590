using System.Globalization;

namespace Common.Contract.Helper
{
    public interface ICultureInfoHelper
    {
        /// <summary>
        /// Gives a culture whose date names can be shown; false when none could be found.
        /// </summary>
        bool TryLocalize(CultureInfo cultureInfo, out CultureInfo localizedCultureInfo);
    }
}
