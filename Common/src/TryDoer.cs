/*
 * Runs an action or function and sends any exception to a handler given at construction, instead
 * of letting it propagate.
 */
using System;

namespace Common
{
    /// <summary>
    /// Helper to avoid try-catch clauses
    /// </summary>
    public class TryDoer
    {
        private readonly Action<Exception> _exceptionHanlder;

        public TryDoer(Action<Exception> exceptionHanlder)
        {
            // A handler is required; passing null throws ArgumentNullException here.
            _exceptionHanlder = exceptionHanlder ?? throw new ArgumentNullException(nameof(exceptionHanlder));
        }
        
        public void TryDo(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                _exceptionHanlder(ex);
            }
        }

        public T TryDo<T>(Func<T> func, T returnObjectInError)
        {
            try
            {
                return func();
            }
            catch(Exception ex)
            {
                _exceptionHanlder(ex);
                // The fallback chosen by the caller is returned after the handler runs; an
                // exception thrown by the handler itself still propagates.
                return returnObjectInError;
            }
        }
    }
}
