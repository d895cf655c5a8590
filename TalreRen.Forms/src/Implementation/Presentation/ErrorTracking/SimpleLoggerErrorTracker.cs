/*
 * Meets the error-tracking contract by writing each exception to the logger at error level,
 * prefixed with the name of the method that was called. Tags, extra data, messages and
 * correlation-id providers are accepted but not used. Each report returned carries an empty
 * correlation id.
 */
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using System;
using System.Collections.Generic;

namespace TalreRen.Forms.Implementation.Presentation.ErrorTracking
{
    public class SimpleLoggerErrorTracker : IErrorTracker
    {
        private readonly ILogger _logger;

        public SimpleLoggerErrorTracker(ILogger logger)
        {
            logger.AssertNotNull(nameof(logger));

            _logger = logger;
        }

        public IErrorReport NotifyAndTrackError(Exception e, IErrorTag[] errorTags = null, IDictionary<string, string> extra = null, string errorMessage = null, Func<string> correlationIdProvider = null)
        {
            _logger.Error($"NotifyAndTrackError -> {e}");

            return new ErrorReport();
        }

        public IErrorReport TrackError(Exception e, IErrorTag[] errorTags = null, IDictionary<string, string> extra = null, Func<string> correlationIdProvider = null)
        {
            _logger.Error($"TrackError -> {e}");

            return new ErrorReport();
        }

        /// <summary>
        /// Returned by both tracking methods; its CorrelationId is always the empty string.
        /// </summary>
        class ErrorReport : IErrorReport
        {
            public string CorrelationId { get; } = string.Empty;
        }
    }
}
