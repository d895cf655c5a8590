/*
 * Provides a conversion context with a GUID-string Id, used as a cache key, and runs each callback
 * registered through DoWhenDisposed, passing the context in, when the context ends.
 */
using System;
using System.Reactive.Disposables;

namespace Business.Model.EntityConverter
{
    internal class ConversionContext : IConversionContext
    {
        private CompositeDisposable _disposables;
        private bool _disposedValue;

        public string Id { get; }

        public void DoWhenDisposed(Action<IConversionContext> action)
        {
            _disposables.Add(Disposable.Create(this, action));
        }

        private ConversionContext()
        {
            Id = System.Guid.NewGuid().ToString();
            _disposables = new CompositeDisposable();
        }

        public static ConversionContext CreateNew()
        {
            return new ConversionContext();
        }

        /// <summary>
        /// Runs the registered callbacks once; both Dispose and the finalizer reach this, so
        /// callbacks also run when the context is finalized without being disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                _disposables.Dispose();
                _disposables.Clear();
                _disposables = null;
                _disposedValue = true;
            }
        }

        ~ConversionContext()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
