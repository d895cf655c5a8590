/*
 * Forwards business-layer error reports to the presentation error tracker, passing the exception,
 * extra data and message through unchanged.
 */
using System;
using System.Collections.Generic;
using Business.Delegate;
using Presentation.Contract.ErrorTracking;

namespace Presentation.Implementation.Business.Delegate
{
    public class BusinessErrorTrackingDelegate : IBusinessErrorTrackingDelegate
    {
        private readonly IErrorTracker _errorTracker;

        /// <summary>
        /// The tracker is stored without a null check, so a missing tracker shows up only when the
        /// first error is reported.
        /// </summary>
        public BusinessErrorTrackingDelegate(IErrorTracker errorTracker)
        {
            _errorTracker = errorTracker;
        }

        /// <inheritdoc />
        public void NotifyAndTrackError(Exception e, IDictionary<string, string> extra = null,
                                        string errorMessage = null)
        {
            // Named arguments keep extra and errorMessage bound to the matching tracker
            // parameters, both of which may be null.
            _errorTracker.NotifyAndTrackError(e, extra: extra, errorMessage: errorMessage);
        }

        /// <inheritdoc />
        public void TrackError(Exception e, IDictionary<string, string> extra = null)
        {
            _errorTracker.TrackError(e, extra: extra);
        }
    }
}
