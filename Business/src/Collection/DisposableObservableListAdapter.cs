/*
 * Wraps an existing observable list so that disposing the wrapper also disposes an optional extra
 * resource. Every list member is forwarded unchanged to the wrapped list through explicit
 * interface implementations. Disposal runs once, disposing the wrapped list first and then the
 * extra object.
 */
using System;
using System.Collections.Generic;
using Common.Extension;
using DynamicData;

namespace Business.Collection
{
    internal class DisposableObservableListAdapter<T> : IObservableList<T>
    {
        private readonly IObservableList<T> _observableList;
        /// <summary>
        /// Optional; when it is null, disposal only disposes the wrapped list.
        /// </summary>
        private readonly IDisposable _extraDisposable;
        /// <summary>
        /// Set by the first Dispose call, so any later calls do nothing.
        /// </summary>
        private bool _disposedValue;

        public DisposableObservableListAdapter(IObservableList<T> observableList, IDisposable extraDisposable = null)
        {
            observableList.AssertNotNull(nameof(observableList));

            _observableList = observableList;
            _extraDisposable = extraDisposable;
        }

        IObservable<int> IObservableList<T>.CountChanged => _observableList.CountChanged;
        IEnumerable<T> IObservableList<T>.Items => _observableList.Items;
        int IObservableList<T>.Count => _observableList.Count;

        IObservable<IChangeSet<T>> IObservableList<T>.Connect(Func<T, bool> predicate)
        {
            return _observableList.Connect(predicate);
        }

        IObservable<IChangeSet<T>> IObservableList<T>.Preview(Func<T, bool> predicate)
        {
            return _observableList.Preview(predicate);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                // From the finalizer, disposing is false, so managed objects are left alone and
                // only the flag is set.
                if (disposing)
                {
                    _observableList.Dispose();
                    _extraDisposable?.Dispose();
                }

                _disposedValue = true;
            }
        }

        ~DisposableObservableListAdapter()
        {
            Dispose(disposing: false);
        }

        void IDisposable.Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
