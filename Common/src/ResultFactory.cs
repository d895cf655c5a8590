/*
 * Builds Result and Result<T> instances, setting Success together with either the value or the
 * error, since their setters are internal.
 */
using System;

namespace Common
{
    public static class ResultFactory
    {
        public static Result Ok()
        {
            return new Result { Success = true };
        }

        /// <summary>
        /// The message is wrapped in a plain Exception, so ErrorMessage returns that exception's
        /// ToString output rather than the bare message.
        /// </summary>
        public static Result Failed(string errorMessage = null)
        {
            return Failed(new Exception(errorMessage));
        }

        public static Result Failed(Exception ex)
        {
            return new Result { Success = false, Error = ex };
        }

        public static Result<T> Ok<T>(T value)
        {
            return new Result<T> { Success = true, Value = value };
        }

        public static Result<T> Failed<T>(string errorMessage = null)
        {
            return Failed<T>(new Exception(errorMessage));
        }

        public static Result<T> Failed<T>(Exception ex)
        {
            return new Result<T> { Success = false, Error = ex };
        }
    }
}
