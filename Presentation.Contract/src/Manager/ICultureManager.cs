/*
 * Tracks the current culture and the supported cultures, with change notifications. TrySetCulture
 * reports success and can optionally fall back to a default.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Presentation.Contract.Manager
{
    public interface ICultureManager : INotifyPropertyChanged
    {
        CultureInfo CurrentCulture { get; }

        IEnumerable<CultureInfo> SupportedCultures { get; }

        bool TrySetCulture(CultureInfo cultureInfo, bool fallbackToDefault = false);
    }
}
