/*
 * Decides whether an exception means failed authentication: null never does,
 * AuthenticationException always does, and a Refit ApiException does only with status 401
 * Unauthorized.
 */
using System;
using System.Net;
using System.Security.Authentication;
using Refit;

namespace Business.Extension
{
    public static class ExceptionExtensions
    {
        public static bool IsAuthenticationException(this Exception exception)
        {
            if (exception == null) return false;
            if (exception is AuthenticationException) return true;
            if (exception is ApiException apiException && apiException.StatusCode == HttpStatusCode.Unauthorized) return true;
            return false;
        }
    }
}
