/*
 * Exception that keeps the original failure as its inner exception plus an optional OSC error
 * code; Intercept creates it for 4xx responses.
 */
using System;

namespace ApplicationService.Media.ExternalCamera.OSC
{
    public class OSCClientSideException : Exception
    {
        private readonly string _code;

        public OSCClientSideException(string message, Exception inner, string code = null) : base(message, inner)
        {
            _code = code;
        }

        public string Code => _code;
    }
}
