/*
 * Exception for 5xx camera replies that keeps the camera's error code alongside the message and
 * the wrapped Refit exception.
 */
using System;

namespace ApplicationService.Media.ExternalCamera.OSC
{
    public class OSCServerSideException : Exception
    {
        private readonly string _code;

        public OSCServerSideException(string message, Exception inner, string code = null)
            : base(message, inner)
        {
            _code = code;
        }

        public string Code => _code;
    }
}
