/*
 * Classifies exceptions as network, API or disk-full failures. Each check first looks at an
 * AggregateException's inner exceptions, then applies its own rules to the exception itself, then
 * asks the platform-specific native check, and finally recurses into InnerException. Subclasses
 * supply the native checks for their platform.
 */
using Presentation.Contract.Helper.Exception;
using System;
using System.Linq;
using System.Net.Http;

namespace Presentation.Implementation.Presentation.Helper.Exception
{
    public abstract class BaseExceptionHelper : IExceptionHelper
    {
        /// <summary>
        /// An HttpRequestException whose message starts with this text is read as a server reply
        /// with a failing status. Such an exception counts as an API error and not as a network
        /// error in the checks below.
        /// </summary>
        private const string _httpRequestExceptionStatusCodeDifferentiator = "Response status code does not indicate success";

        protected BaseExceptionHelper()
        {
        }

        #region IExceptionHelper implementation

        /// <summary>
        /// Any HttpRequestException without the status prefix counts as a network failure. An
        /// AggregateException with no matching inner exception falls through to the native check
        /// and then to its InnerException, which is its first inner exception.
        /// </summary>
        public bool IsNetworkException(System.Exception exception)
            => (exception as AggregateException) switch
            {
                AggregateException aggregateException when aggregateException.InnerExceptions.Any(IsNetworkException) => true,
                _ => (exception as HttpRequestException) switch
                {
                    HttpRequestException httpRequestException when !httpRequestException.Message.StartsWith(_httpRequestExceptionStatusCodeDifferentiator) => true,
                    _ when IsNativeNetworkException(exception) => true,
                    _ when exception.InnerException is not null => IsNetworkException(exception.InnerException),
                    _ => false,
                }
            };

        /// <summary>
        /// A Refit ApiException counts only for status codes of 500 and above, and its inner
        /// exceptions are never examined, so a 404 returns false at once. A status-prefixed
        /// HttpRequestException counts as an API error; the native API check returns false unless a
        /// subclass overrides it.
        /// </summary>
        public bool IsAPIException(System.Exception exception)
            => (exception as AggregateException) switch
            {
                AggregateException aggregateException when aggregateException.InnerExceptions.Any(IsAPIException) => true,
                _ => (exception as Refit.ApiException) switch
                {
                    Refit.ApiException apiException => (int)apiException.StatusCode >= 500,
                    _ => (exception as HttpRequestException) switch
                    {
                        not null when exception.Message.StartsWith(_httpRequestExceptionStatusCodeDifferentiator) => true,
                        _ when IsNativeApiException(exception) => true,
                        _ when exception.InnerException is not null => IsAPIException(exception.InnerException),
                        _ => false,
                    }
                },
            };

        /// <summary>
        /// An AggregateException with no inner exceptions skips the Any check and is tested like a
        /// plain exception. Only IOExceptions are matched, by the specific HResult shown or by a
        /// message containing "disk full" in any letter case; anything else goes to the native
        /// check and then recurses.
        /// </summary>
        public bool IsDiskFullException(System.Exception exception)
            => (exception as AggregateException) switch
            {
                AggregateException aggregateException when aggregateException.InnerExceptions.Any() => aggregateException.InnerExceptions.Any(IsDiskFullException),
                _ => (exception as System.IO.IOException) switch
                {
                    { HResult: unchecked((int)0x80070027) } => true,
                    { Message : string message } when message.Contains("disk full", StringComparison.InvariantCultureIgnoreCase) => true, 
                    _ when IsNativeDiskFullException(exception) => true,
                    _ when exception.InnerException is not null => IsDiskFullException(exception.InnerException),
                    _ => false,
                }
            };

        /// <summary>
        /// Returns false by default, so only platforms that override it add native API errors; the
        /// other two native checks must be implemented.
        /// </summary>
        protected virtual bool IsNativeApiException(System.Exception exception) => false;
        protected abstract bool IsNativeNetworkException(System.Exception exception);
        protected abstract bool IsNativeDiskFullException(System.Exception exception);

        #endregion
    }
}
