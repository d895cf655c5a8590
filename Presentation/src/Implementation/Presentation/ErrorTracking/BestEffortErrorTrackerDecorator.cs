using System;
using System.Collections.Generic;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.ErrorTracking;

namespace Presentation.Implementation.Presentation.ErrorTracking
{
    /// <summary>
    /// Intent on executing an error tracking operation on a best effort basis.
    /// Whenever the underlying operation would fail an error showing this and
    /// exception details is logged. The exception thrown by the underlying
    /// tracker is then swallowed and null result returned to the caller.
    /// </summary>
    internal class BestEffortErrorTrackerDecorator : IErrorTracker
    {
        private readonly ILogger _logger;
        private readonly IErrorTracker _innerErrorTracker;

        public BestEffortErrorTrackerDecorator(ILogger logger, IErrorTracker innerErrorTracker)
        {
            logger.AssertNotNull(nameof(logger));
            innerErrorTracker.AssertNotNull(nameof(innerErrorTracker));

            _logger = logger;
            _innerErrorTracker = innerErrorTracker;
        }

        public IErrorReport NotifyAndTrackError(Exception e, IErrorTag[] errorTags = null,
            IDictionary<string, string> extra = null, string errorMessage = null, Func<string> correlationIdProvider = null)
        {
            try
            {
                // Any exception thrown by the inner tracker, including while it shows the error
                // message, is logged and turned into a null report, so callers must handle a null
                // result.
                return _innerErrorTracker.NotifyAndTrackError(e, errorTags, extra, errorMessage, correlationIdProvider);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return null;
            }
        }

        public IErrorReport TrackError(Exception e, IErrorTag[] errorTags = null,
            IDictionary<string, string> extra = null, Func<string> correlationIdProvider = null)
        {
            try
            {
                return _innerErrorTracker.TrackError(e, errorTags, extra, correlationIdProvider);
            }
            catch (Exception ex)
            {
                // A null return means the error may not have reached the crash service; there is
                // no correlation id to show.
                _logger.Error(ex);
                return null;
            }
        }
    }
}
