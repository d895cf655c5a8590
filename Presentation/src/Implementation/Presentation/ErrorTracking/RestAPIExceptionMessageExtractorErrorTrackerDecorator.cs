/*
 * Rewrites Refit API exceptions so that their message also carries the HTTP method, the request
 * URI and the response content, and then passes them to an inner error tracker. DecorateException
 * walks the exception recursively. It replaces API exceptions and rebuilds aggregate exceptions
 * from their decorated inner exceptions. It wraps any other exception only when something in its
 * inner chain was replaced.
 */
using System;
using System.Linq;
using System.Text;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Refit;

namespace Presentation.Implementation.Presentation.ErrorTracking
{
    internal class RestAPIExceptionMessageExtractorErrorTrackerDecorator : IErrorTracker
    {
        private readonly IErrorTracker _innerErrorTracker;

        public RestAPIExceptionMessageExtractorErrorTrackerDecorator(IErrorTracker innerErrorTracker)
        {
            innerErrorTracker.AssertNotNull(nameof(innerErrorTracker));
            _innerErrorTracker = innerErrorTracker;
        }
             
        public IErrorReport NotifyAndTrackError(Exception e, IErrorTag[] errorTags = null,
            System.Collections.Generic.IDictionary<string, string> extra = null, string errorMessage = null,
            Func<string> correlationIdProvider = null)
        {
            return _innerErrorTracker.NotifyAndTrackError(DecorateException(e), errorTags, extra, errorMessage, correlationIdProvider);
        }

        public IErrorReport TrackError(Exception e, IErrorTag[] errorTags = null,
            System.Collections.Generic.IDictionary<string, string> extra = null,
            Func<string> correlationIdProvider = null)
        {
            return _innerErrorTracker.TrackError(DecorateException(e), errorTags, extra, correlationIdProvider);
        }

        private Exception DecorateException(Exception e)
        {
            if (e == null)
            {
                return null;
            }

            if (e is ApiException apiException)
            {
                // The message has three lines: the original message, the method in brackets
                // followed by the URI, and the response body. The original exception stays as the
                // inner exception.
                var stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(apiException.Message);
                stringBuilder.AppendLine($"[{apiException.HttpMethod.Method}] {apiException.Uri.ToString()}");
                stringBuilder.AppendLine(apiException.Content);
                return new RestAPIException(stringBuilder.ToString(), apiException);
            }
            if (e is AggregateException aggregateException)
            {
                // A new aggregate is built on every pass, even when none of its inner exceptions
                // changed.
                return new AggregateException(aggregateException.Message, aggregateException.InnerExceptions.Select(DecorateException).ToArray());
            }
            if (e.InnerException != null)
            {
                var decoratedInnerException = DecorateException(e.InnerException);
                // Reference comparison detects whether the inner chain was rewritten; if it was
                // not, the original exception is returned as is.
                if (decoratedInnerException != e.InnerException)
                {
                    // The wrapper takes the decorated inner message but keeps the original
                    // exception, with its original inner chain, as its inner exception.
                    return new RestAPIException(decoratedInnerException.Message, e);
                }
            }

            return e;
        }

        private class RestAPIException : Exception
        {
            public RestAPIException(string message, Exception innerException) : base(message, innerException)
            {
            }
        }
    }
}
