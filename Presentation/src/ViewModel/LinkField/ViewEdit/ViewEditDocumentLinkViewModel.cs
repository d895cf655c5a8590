/*
 * Shows the documents linked to a link field and lets the user download them all, link a new one,
 * or unlink one. Each emission of the wrapper's HistoryObservable updates the title from the count
 * of document ids. It also resolves those ids through the document service and reports any that
 * fail as a warning. The resolved documents fill a source list, which is turned into per-document
 * view models and bound on the main thread to LinkedDocuments. That collection's count enables the
 * download command, IsEditable enables linking and unlinking, and every subscription is disposed
 * with Disposables.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Document;
using Business.Contract.Service.Document;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Document;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Collections;

namespace Presentation.ViewModel.LinkField.ViewEdit
{
    public class ViewEditDocumentLinkViewModel : BaseViewEditLinkViewModel
    {
        private readonly ILinkFieldService<LinkFieldWrapper> _linkFieldService;
        private readonly ILinkedDocumentService _documentService;
        private readonly IDocumentDownloaderService<ILinkedDocument> _documentDownloaderService;
        private readonly Func<ILinkedDocument, LinkedDocumentViewModel> _documentViewModelFactory;
        private readonly ReadOnlyObservableCollection<LinkedDocumentViewModel> _readOnlyLinkedDocuments;
        /// <summary>
        /// Holds only the documents that resolved, cleared and refilled on each history emission;
        /// it is the single source feeding _readOnlyLinkedDocuments.
        /// </summary>
        private readonly SourceList<ILinkedDocument> _documentSourceList;
        private readonly ReactiveCommand<Unit, Unit> _downloadAllDocumentsCommand;
        private readonly ReactiveCommand<Unit, Unit> _linkDocumentCommand;
        private readonly ReactiveCommand<LinkedDocumentViewModel, Unit> _removeDocumentLinkCommand;

        public ViewEditDocumentLinkViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ApplicationService.Contract.Navigation.INavigationService navigationService,
            ILinkFieldService<LinkFieldWrapper> linkFieldService,
            ILinkedDocumentService documentService,
            IDocumentDownloaderService<ILinkedDocument> documentDownloaderService,
            Func<ILinkedDocument, LinkedDocumentViewModel> documentViewModelFactory,
            LinkFieldWrapper linkFieldWrapper)
            : base(logger,
                schedulerProvider,
                eventTracker,
                errorTracker,
                navigationService,
                linkFieldWrapper)
        {
            _linkFieldService = linkFieldService.AssertNotNull(nameof(linkFieldService));
            _documentService = documentService.AssertNotNull(nameof(documentService));
            _documentDownloaderService = documentDownloaderService.AssertNotNull(nameof(documentDownloaderService));
            _documentViewModelFactory = documentViewModelFactory.AssertNotNull(nameof(documentViewModelFactory));
            linkFieldWrapper.AssertNotNull(nameof(linkFieldWrapper));

            _documentSourceList = new();

            // The title counts document ids, not resolved documents, so three ids with one broken
            // link still show a count of 3 while the list shows two items; the plural format is
            // used only above 1, so 0 and 1 both take the singular one.
            this.WhenAnyObservable(x => x.LinkFieldWrapper.HistoryObservable)
                .Select(h => h?.Meta.DocumentIds ?? Enumerable.Empty<string>())
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(documentIds =>
                {
                    var count = documentIds.Count();
                    Title = count > 1
                        ? string.Format(Strings.LinkFieldViewEditDocumentLinkPluralFormViewTitle, count)
                        : string.Format(Strings.LinkFieldViewEditDocumentLinkSingularFormViewTitle, count);
                })
                .DisposeWith(Disposables);

            // Ids are fetched in parallel, and a faulted fetch becomes null instead of failing
            // Task.WhenAll, so one bad id does not drop the others. Switch drops the results of an
            // older history emission once a newer one arrives, so a slow stale lookup cannot
            // overwrite the current list.
            this.WhenAnyObservable(x => x.LinkFieldWrapper.HistoryObservable)
                .Select(h => h?.Meta.DocumentIds ?? Enumerable.Empty<string>())
                .Select(documentIds => Task.WhenAll(
                    documentIds.Select(id =>
                        _documentService.GetDocumentFromIdAsync(id)
                            .ContinueWith(t => t.IsFaulted ? null : t.Result)))
                    .ToObservable())
                .Switch()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(documents =>
                {
                    // Example: four ids with one failed fetch give a count of 1, the singular
                    // warning, and three documents in the list; a count of 0 clears the message.
                    var missingDocumentsCount = documents.Count(d => d == null);
                    InformativeMessage = missingDocumentsCount == 0
                        ? null
                        : InformativeMessage.Warning(
                            missingDocumentsCount > 1
                                ? string.Format(Strings.LinkFieldViewEditDocumentLinkBrokenLinkPluralFormInformativeMessage,
                                    missingDocumentsCount)
                                : string.Format(Strings.LinkFieldViewEditDocumentLinkBrokenLinkSingularFormInformativeMessage,
                                    missingDocumentsCount));
                    
                    // Edit applies Clear and Add as one change set, so the bound collection sees a
                    // single update per history emission.
                    _documentSourceList.Edit(l =>
                    {
                        l.Clear();
                        l.Add(documents.Where(d => d != null));
                    });
                })
                .DisposeWith(Disposables);

            // Document view models
            _documentSourceList.Connect()
                .Transform(_documentViewModelFactory)
                .DisposeMany()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _readOnlyLinkedDocuments, 1)
                .Subscribe()
                .DisposeWith(Disposables);
            
            // Yields true while LinkedDocuments holds at least one view model; the subscription
            // goes through the deferred helper with the main-thread scheduler.
            var observeHasDocuments = this.DeferObservableSubscriptionToFirstActivation(
                () => LinkedDocuments
                    .ObserveCount()
                    .Select(c => c > 0),
                false,
                SchedulerProvider.MainThreadScheduler,
                true);

            // Download all documents command
            _downloadAllDocumentsCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                // EventTracker logs the user action before the download starts.
                EventTracker.UserEvent("Download all documents");

                try
                {
                    // Passes an array of the documents behind the current view models. A cancelled
                    // download ends quietly, and other exceptions are left to HandleException.
                    await _documentDownloaderService.DownloadDocumentsAsync(
                        LinkedDocuments
                            .Select(d => d.Document)
                            .ToArray());
                }
                catch (OperationCanceledException) { } // No-OP
            }, observeHasDocuments).HandleException(this);

            // Link document command
            _linkDocumentCommand = ReactiveCommand.CreateFromTask(
                async () =>
                {
                    EventTracker.UserEvent("Link document");

                    try
                    {
                        // Does not touch _documentSourceList; the list only changes when
                        // HistoryObservable emits again.
                        await _linkFieldService.LinkDocumentToFieldAsync(LinkFieldWrapper);
                    }
                    catch (OperationCanceledException) { } // No-OP
                },
                this.WhenAnyObservable(x => x.LinkFieldWrapper.IsEditable)).HandleException(this);

            // Remove document link command
            _removeDocumentLinkCommand = ReactiveCommand.CreateFromTask<LinkedDocumentViewModel>(
                documentVm =>
                {
                    EventTracker.UserEvent("Unlink document");

                    // Unlinks the one document behind the given view model. Cancellation is not
                    // caught here, so it reaches HandleException like any other error.
                    return LinkFieldWrapper.LinkFieldController.UnlinkDocumentsAsync(
                        new[] { documentVm.Document });
                },
                this.WhenAnyObservable(x => x.LinkFieldWrapper.IsEditable)).HandleException(this);
        }

        /// <summary>
        /// Null when every linked id resolved, otherwise a warning giving the number of broken
        /// links.
        /// </summary>
        [Reactive]
        public InformativeMessage InformativeMessage { get; private set; }
        /// <summary>
        /// Set on the main thread from the document-id count of the latest history.
        /// </summary>
        [Reactive] 
        public string Title { get; private set; }

        /// <summary>
        /// Rebuilt on each history emission; view models that are removed are disposed through
        /// DisposeMany.
        /// </summary>
        public ReadOnlyObservableCollection<LinkedDocumentViewModel> LinkedDocuments => _readOnlyLinkedDocuments;

        /// <summary>
        /// Enabled only while LinkedDocuments is non-empty.
        /// </summary>
        public ReactiveCommand<Unit, Unit> DownloadAllDocumentsCommand => _downloadAllDocumentsCommand;
        /// <summary>
        /// Enabled by the wrapper's IsEditable observable.
        /// </summary>
        public ReactiveCommand<Unit, Unit> LinkDocumentCommand => _linkDocumentCommand;
        /// <summary>
        /// Takes the view model to unlink and shares the IsEditable gate with LinkDocumentCommand.
        /// </summary>
        public ReactiveCommand<LinkedDocumentViewModel, Unit> RemoveDocumentLinkCommand => _removeDocumentLinkCommand;
    }
}
