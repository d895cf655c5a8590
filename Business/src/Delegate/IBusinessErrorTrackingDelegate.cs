/*
 * Declares two error-reporting calls that take an exception and an optional dictionary of string
 * extras, null by default. Only NotifyAndTrackError also accepts an optional message string.
 */
using System.Collections.Generic;

namespace Business.Delegate
{
    public interface IBusinessErrorTrackingDelegate
    {
        void NotifyAndTrackError(
            System.Exception e,
            IDictionary<string, string> extra = default,
            string errorMessage = default
        );

        void TrackError(
            System.Exception e,
            IDictionary<string, string> extra = default
        );
    }
}
