/*
 * Wraps an observable so it can also be disposed: subscriptions pass straight to the wrapped
 * observable, and explicit disposal releases an optional extra resource once, with later calls
 * doing nothing.
 */
using Common.Extension;
using System;

namespace Common.Collection
{
    public class DisposableObservable<T> : IObservable<T>, IDisposable
    {
        private readonly IObservable<T> _observable;

        private readonly IDisposable _extraDisposable;

        private bool _disposedValue;

        public DisposableObservable(IObservable<T> oervable, IDisposable extraDisposable = null)
        {
            oervable.AssertNotNull(nameof(oervable));
            _observable = oervable;
            _extraDisposable = extraDisposable;
        }

        protected virtual void Dispose(bool disposing) {
            if (!_disposedValue) {
                if (disposing)
                {
                    _extraDisposable?.Dispose();
                }
                _disposedValue = true;
            }
        }

        ~DisposableObservable()
        {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            // The returned subscription comes from the wrapped observable and is not ended by
            // disposing this wrapper.
            return _observable.Subscribe(observer);
        }
    }
}
