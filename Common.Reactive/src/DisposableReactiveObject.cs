using System;
using System.Reactive.Disposables;

using ReactiveUI;

namespace Common.Reactive
{
    /// <summary>
    /// 与CompositeDisposable绑定的ReactiveObject。当对象自动释放时CompositeDisposable也将释放。
    /// </summary>
    public class DisposableReactiveObject : ReactiveObject, IDisposable
    {
        readonly CompositeDisposable _disposables;

        bool _disposedValue;

        public DisposableReactiveObject()
            : base()
        {
            _disposables = new CompositeDisposable();
        }

        protected CompositeDisposable Disposables => this._disposables;
        protected bool IsDisposed => this._disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // Guarded so repeated calls release the subscriptions only once. The finalizer path
            // leaves them: disposing them there ran their handlers on the finalizer thread.
            if (!this._disposedValue && disposing)
            {
                this._disposables?.Dispose();
                this._disposables?.Clear();
                this._disposedValue = true;
            }
        }

        ~DisposableReactiveObject()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // After an explicit dispose, the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }
    }
}
