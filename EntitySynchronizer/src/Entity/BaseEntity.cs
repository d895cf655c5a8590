/*
 * Base for entities that raise property-change notifications and own a CompositeDisposable of
 * subscriptions that end when the entity is disposed. Dispose(bool) runs its cleanup once: it
 * disposes the collection and drops it, so any later call does nothing.
 */
using System;
using System.ComponentModel;
using System.Reactive.Disposables;

namespace EntitySynchronizer.Entity
{
    public partial class BaseEntity : IDisposable, INotifyPropertyChanged
    {

        private readonly string _id;
        /// <summary>
        /// Internal so that EntityExtensions.SynchronizeThrough can add the synchronizer's
        /// registration handle here. It is null after disposal.
        /// </summary>
        internal CompositeDisposable _disposables;
        private bool _disposedValue;

        public BaseEntity(string id)
        {
            _id = id;
            _disposables = new CompositeDisposable();
        }

        public event PropertyChangedEventHandler PropertyChanged;

		public string Id
        {
            get => _id;
        }

        protected CompositeDisposable Disposables
        {
            get => _disposables;
        }

        /// <summary>
        /// Subclasses pass a ready-made args object. Nothing is raised when no handler is attached.
        /// </summary>
        protected void RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes cleanup run once, whether it is reached through Dispose() or the
            // finalizer.
            if (!_disposedValue)
            {
                _disposables?.Dispose();
                _disposables?.Clear();
                _disposables = null;
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        ~BaseEntity()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: false);
        }

    }
}
