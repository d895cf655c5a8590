/*
 * Wraps one document action for display, keeping it together with a stream of the current document
 * file and an observer that replaces that file, and hands both to derived view models. While
 * active, it copies the action's name into its own ActionName on the main thread, so that binding
 * exists only between activation and deactivation.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.LinkField.Add.Document.Action
{
    public abstract class BaseDocumentActionViewModel : ActivableBaseViewModel
    {
        private readonly IObservable<IDocumentFile> _documentFileObservable;
        private readonly IObserver<IDocumentFile> _documentFileObserver;
        private readonly IDocumentAction _documentAction;

        public BaseDocumentActionViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IObservable<IDocumentFile> documentFileObservable,
            IObserver<IDocumentFile> documentFileObserver,
            IDocumentAction documentAction) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker)
        {
            documentAction.AssertNotNull(nameof(documentAction));
            _documentFileObservable = documentFileObservable;
            _documentFileObserver = documentFileObserver;
            _documentAction = documentAction;
        }

        [Reactive] public string ActionName { get; protected set; }

        /// <summary>
        /// Derived view models read the current document file from this stream and push a
        /// replacement file through DocumentFileObserver.
        /// </summary>
        protected IObservable<IDocumentFile> DocumentFileObservable => _documentFileObservable;

        protected IObserver<IDocumentFile> DocumentFileObserver => _documentFileObserver;

        internal IDocumentAction DocumentAction => _documentAction;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Emits the current name on subscription and again whenever the action raises a change
            // for ActionName; the binding is torn down with the activation's disposables.
            this.WhenAnyValue(x => x._documentAction.ActionName)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ActionName)
                .DisposeWith(disposables);
        }
    }
}
