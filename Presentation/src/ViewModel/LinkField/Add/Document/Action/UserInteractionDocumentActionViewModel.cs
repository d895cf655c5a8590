/*
 * Wraps a document action that runs an interactive step on the current document and feeds the
 * result back. The command takes one document from the shared observable, passes it to the action,
 * and pushes the returned document into the observer also handed to the base class. Cancellation
 * is swallowed, and other exceptions go to HandleException. While activated, the action's icon is
 * mirrored onto the main thread for binding.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Common.Reactive.Contract.Provider;

namespace Presentation.ViewModel.LinkField.Add.Document.Action
{
    public class UserInteractionDocumentActionViewModel : BaseDocumentActionViewModel
    {
        private readonly IUserInteractionDocumentAction _userInteractionDocumentAction;
        private readonly ReactiveCommand<Unit, Unit> _performActionCommand;

        [Reactive] public IFontBasedIcon Icon { get; private set; }

        public ReactiveCommand<Unit, Unit> PerformActionCommand => _performActionCommand;

        public UserInteractionDocumentActionViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IObservable<IDocumentFile> documentFileObservable,
            IObserver<IDocumentFile> documentFileObserver,
            IUserInteractionDocumentAction documentAction)
            : base(logger, schedulerProvider, eventTracker, errorTracker, documentFileObservable, documentFileObserver, documentAction)
        {
            documentAction.AssertNotNull(nameof(documentAction));

            _userInteractionDocumentAction = documentAction;

            _performActionCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    // FirstAsync takes only the first value the observable yields after
                    // subscription and then completes, so the action works on that single
                    // document.
                    var documentFile = await DocumentFileObservable.FirstAsync();

                    try
                    {
                        var resultDocumentFile = await _userInteractionDocumentAction.PerformActionAsync(documentFile);

                        // Reached only when the action finishes; a cancelled action leaves the
                        // document stream unchanged.
                        DocumentFileObserver.OnNext(resultDocumentFile);
                    }
                    catch (OperationCanceledException)
                    {
                        // Also ok
                    }
                }).HandleException(this);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The binding lives only while the view model is active and is disposed with the
            // activation scope; ObserveOn delivers icon changes on the UI thread.
            this.WhenAnyValue(x => x._userInteractionDocumentAction.Icon)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Icon)
                .DisposeWith(disposables);
        }
    }
}
