/*
 * Wraps another error tracker, writes each tracked error to the logger, and then forwards the call
 * unchanged. Each entry point logs a debug line with the exception message, the comma-joined tag
 * strings and the extra dictionary as JSON. It then logs the full exception text at error level,
 * capped in length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Contract.Logger;
using Newtonsoft.Json;
using Presentation.Contract.ErrorTracking;

namespace Presentation.Implementation.Presentation.ErrorTracking
{
    internal class LoggerErrorTrackerDecorator : IErrorTracker
    {
        /// <summary>
        /// Maximum number of characters of the exception text written to the error log.
        /// </summary>
        private const int _exceptionStringLimit = 10000;

        private readonly ILogger _logger;
        private readonly IErrorTracker _innerTracker;

        public LoggerErrorTrackerDecorator(ILogger logger, IErrorTracker innerTracker)
        {
            _logger = logger;
            _innerTracker = innerTracker;
        }

        public IErrorReport NotifyAndTrackError(Exception e, IErrorTag[] errorTags = null, IDictionary<string, string> extra = null, string errorMessage = null, Func<string> correlationIdProvider = null)
        {
            string exceptionMessage = e.Message;
            // Null tags produce an empty string; two tags whose strings are A and B produce "A,B".
            string tagsAsString = string.Join(",", errorTags?.Select(t => t.String) ?? Enumerable.Empty<string>());
            string extraContentAsString = extra == null ? null : JsonConvert.SerializeObject(extra);

            _logger.Debug($"NotifyAndTrackError - [Exception: {exceptionMessage}], [ErrorTags: {tagsAsString}], [Extra: {extraContentAsString}], [ErrorMessage: {errorMessage}]");
            LogException(e);
            // Logging happens first, so the error is in the log even if the inner tracker throws.
            return _innerTracker.NotifyAndTrackError(e, errorTags, extra, errorMessage, correlationIdProvider);
        }

        public IErrorReport TrackError(Exception e, IErrorTag[] errorTags = null, IDictionary<string, string> extra = null, Func<string> correlationIdProvider = null)
        {
            string exceptionMessage = e.Message;
            string tagsAsString = string.Join(",", errorTags?.Select(t => t.String) ?? Enumerable.Empty<string>());
            string extraContentAsString = extra == null ? null : JsonConvert.SerializeObject(extra);

            _logger.Debug($"TrackError - [Exception: {exceptionMessage}], [ErrorTags: {tagsAsString}], [Extra: {extraContentAsString}]");
            LogException(e);
            return _innerTracker.TrackError(e, errorTags, extra, correlationIdProvider);
        }

        private void LogException(Exception exception)
        {
            var exceptionMessage = exception.ToString();

            // Text of 10000 characters or more is cut to its first 10000 characters followed by "
            // [...]", so a 12000-character trace logs 10006 characters.
            _logger.Error(exceptionMessage.Length < _exceptionStringLimit ? exceptionMessage : $"{exceptionMessage.Substring(0, _exceptionStringLimit)} [...]");
        }
    }
}
