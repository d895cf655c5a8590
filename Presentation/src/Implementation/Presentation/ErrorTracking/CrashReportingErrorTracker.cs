/*
 * Reports exceptions to the crash reporting service and, when asked, also shows an error snackbar
 * to the user. TrackError merges the caller's tags with tags derived from the exception chain
 * through ExceptionErrorTagMapping. It writes a correlation id into the extra data, wraps
 * everything in AppServiceErrorInfo and hands it to the service. NotifyAndTrackError calls
 * TrackError first, then uses the returned correlation id to build a snackbar whose action copies
 * a small JSON report to the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicationService.Contract.Clipboard;
using ApplicationService.Contract.Message;
using ApplicationService.Crash.Contract.Service;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Newtonsoft.Json;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Resources.i18n;
using IErrorInfo = ApplicationService.Crash.Contract.IErrorInfo;
using ICrashErrorTag = ApplicationService.Crash.Contract.IErrorTag;

namespace Presentation.Implementation.Presentation.ErrorTracking
{
    /// <summary>
    /// Tracks errors in the background.
    /// Forwards error objects to the underlying crash reporting service.
    /// </summary>
    internal class CrashReportingErrorTracker : IErrorTracker
    {
        /// <summary>
        /// Key under which the correlation id is written into the extra dictionary sent with each
        /// report; an entry already under this key is overwritten.
        /// </summary>
        private const string _correlationIdExtraPropertyKey = "CorrelationId";

        private readonly ILogger _logger;
        private readonly ICrashReportingService _crashReportingService;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        private readonly IClipboardService<string> _clipboardService;

        public CrashReportingErrorTracker(
            ILogger logger,
            ICrashReportingService crashReportingService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            IClipboardService<string> clipboardService)
        {
            logger.AssertNotNull(nameof(logger));
            crashReportingService.AssertNotNull(nameof(crashReportingService));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            clipboardService.AssertNotNull(nameof(clipboardService));

            _logger = logger;
            _crashReportingService = crashReportingService;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _clipboardService = clipboardService;
        }

        /// <summary>
        /// Tracking runs before display so the snackbar can offer the correlation id of the report
        /// just sent; a null errorMessage falls back to the general error text in
        /// DisplayErrorMessage.
        /// </summary>
        public IErrorReport NotifyAndTrackError(Exception e, IErrorTag[] errorTags = null,
            IDictionary<string, string> errorExtraDict = null, string errorMessage = null,
            Func<string> correlationIdProvider = null)
        {
            IErrorReport report = TrackError(e, errorTags, errorExtraDict, correlationIdProvider);

            DisplayErrorMessage(errorMessage, report.CorrelationId);

            return report;
        }

        public IErrorReport TrackError(Exception e, IErrorTag[] errorTags = null, IDictionary<string, string> errorExtraDict = null, Func<string> correlationIdProvider = null)
        {
            // Starts empty so that a failure while walking the exception chain still lets the
            // report go out, carrying only the caller's tags.
            IEnumerable<IErrorTag> nestedErrorTags = Array.Empty<IErrorTag>();

            try
            {
                nestedErrorTags = NestedExceptionsToErrorTags(e);
            }
            catch
            {
                // We don't necessarily want to introduce new exceptions whilst consuming a previous exception.
            }

            errorTags ??= Array.Empty<IErrorTag>();

            // Caller tags come first, then derived ones, and duplicates are kept: a caller passing
            // DataConversionError for an EntityConversionException sends that tag twice.
            IErrorTag[] combinedErrorTags = errorTags
                .Concat(nestedErrorTags)
                .ToArray();

            // When the caller supplies a dictionary it is written into directly, so it holds the
            // CorrelationId entry after this call returns.
            errorExtraDict ??= new Dictionary<string, string>();

            // Without a provider a fresh GUID string is used; Guid.NewGuid() runs when the
            // delegate is built, so the delegate returns that single value.
            Func<string> idProvider = correlationIdProvider ?? Guid.NewGuid().ToString;
            string correlationId = idProvider();
            errorExtraDict[_correlationIdExtraPropertyKey] = correlationId;

            var errorInfo = new AppServiceErrorInfo(e, combinedErrorTags, errorExtraDict);

            _crashReportingService.TrackError(errorInfo);
            _logger.Info($"An error has been reported [CorrelationId: {correlationId}]");

            return new ErrorReport
            {
                CorrelationId = correlationId
            };
        }

        /// <summary>
        /// Walks the exception tree depth first. An AggregateException contributes only the tags of
        /// its InnerExceptions, not a tag for its own type. Any other exception contributes its
        /// mapped tag, if any, followed by the tags of its InnerException chain. Example: an
        /// AggregateException holding an EntityNotFoundException, whose InnerException is an
        /// EntityConversionException, yields MissingDataError and then DataConversionError.
        /// </summary>
        private IReadOnlyList<IErrorTag> NestedExceptionsToErrorTags(Exception e)
        {
            var errorTags = new List<IErrorTag>();

            if (e is AggregateException aggregateException)
            {
                foreach (Exception innerException in aggregateException.InnerExceptions)
                {
                    errorTags.AddRange(NestedExceptionsToErrorTags(innerException));
                }
            }
            else
            {
                // The lookup uses the exact runtime type, so a subclass of a mapped exception gets
                // no tag unless it has its own entry.
                ExceptionErrorTagMapping.Dictionary.TryGetValue(e.GetType(), out IErrorTag correspondingTag);
                if (correspondingTag != null)
                {
                    errorTags.Add(correspondingTag);
                }

                Exception innerException = e.InnerException;
                if (innerException != null)
                {
                    IReadOnlyList<IErrorTag> nestedTags = NestedExceptionsToErrorTags(innerException);
                    errorTags.AddRange(nestedTags);
                }
            }

            return errorTags;
        }

        private void DisplayErrorMessage(string message, string correlationId)
        {
            message ??= Strings.GeneralErrorMessage;
            _ = correlationId;
            // The copy action is offered only when there is a correlation id to copy.
            SnackbarAction action = !string.IsNullOrEmpty(correlationId)
                ? new SnackbarAction
                {
                    Title = Strings.ErrorReportCopyReportInfoSnackbarButtonTitle,
                    OnClicked = () =>
                    {
                        // Time is taken when the button is clicked, not when the error was
                        // tracked.
                        var errorReport = new
                        {
                            Time = DateTime.Now,
                            CorrelationId = correlationId
                        };
                        _clipboardService.ToClipboardAsync(JsonConvert.SerializeObject(errorReport));
                        _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateInfoSnackbarMessage(Strings.ErrorReportCopyReportInfoSucessMessage));
                    }
                }
                : null;

            SnackbarConfiguration snackbarMessage = _snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(message, action);

            _snackbarMessageService.Show(snackbarMessage);
        }

        /// <summary>
        /// Adapts this layer's tags to the crash service's tag type by copying each String into a
        /// new AppServiceErrorTag; the tag array must not be null, which TrackError ensures by
        /// always passing an array.
        /// </summary>
        private class AppServiceErrorInfo : IErrorInfo
        {
            public AppServiceErrorInfo(Exception e, IErrorTag[] tags, IDictionary<string, string> extra)
            {
                this.Exception = e;
                ICrashErrorTag[] appServiceTags = tags.Select(t => new AppServiceErrorTag(t))
                    .ToArray();
                this.Tags = appServiceTags;

                this.Extra = extra ?? new Dictionary<string, string>();
            }

            public Exception Exception { get; private set; }
            public ICrashErrorTag[] Tags { get; private set; }
            public IDictionary<string, string> Extra { get; private set; }
        }

        private class AppServiceErrorTag : ICrashErrorTag
        {
            public AppServiceErrorTag(IErrorTag errorTag)
            {
                this.String = errorTag.String;
            }

            public string String { get; private set; }
        }

        private class ErrorReport : IErrorReport
        {
            public string CorrelationId { get; set; }
        }
    }
}
