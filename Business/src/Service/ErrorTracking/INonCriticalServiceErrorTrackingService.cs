/*
 * Records a non-critical error from an exception, with an optional dictionary of string extras
 * that is null by default.
 */
using System;
using System.Collections.Generic;
using Business.Delegate;

namespace Business.Service.ErrorTracking
{
    public interface INonCriticalServiceErrorTrackingService
    {
        void TrackNonCriticalError(
            Exception exception,
            IDictionary<string, string> errorExtraDict = default
        );
    }
}
