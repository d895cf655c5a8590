/*
 * Shows a list of document files that are about to be linked to a link field, checks them as a
 * set, and links them on command. The constructor wraps each incoming file in a preview view model
 * made by the injected factory. Each preview gets two things: a shared subject that later receives
 * the field's ever-linked documents from the service, and an observer through which it can ask to
 * be removed. While the view model is active, changes to the previews' messages, names and
 * validity are throttled and folded into a single InformativeMessage. An Error level on that
 * message disables LinkDocumentsCommand, and removing the last preview pops the page.
 */
namespace Presentation.ViewModel.LinkField.Add.Document
{
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;

using ApplicationService.Contract.Navigation;

using Business.Contract.Model.Document;
using Business.Contract.Service.Document;

using global::Common.Contract.Logger;
using global::Common.Extension;
using global::Common.Reactive.Contract.Provider;

using Contract.ErrorTracking;
using Contract.EventTracking;

using DynamicData;
using DynamicData.Binding;

using Presentation.Extension;
using Presentation.Extension.LinkField;
using Presentation.ViewModel.Common;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;

using Resources.i18n;

/// <summary>
/// Pairs a validity flag with an optional message; when only the flag is given, the message is
/// null.
/// </summary>
public struct ValidationResult
{
    public ValidationResult(bool isValid, InformativeMessage informativeMessage = null)
    {
        IsValid = isValid;
        InformativeMessage = informativeMessage;
    }

    public bool IsValid { get; }

    public InformativeMessage InformativeMessage { get; }
}

public class LinkDocumentListPreviewViewModel : ActivableBaseViewModel
{
    private readonly ReadOnlyObservableCollection<LinkDocumentPreviewViewModel> _documents;
    private readonly ReactiveCommand<Unit, Unit> _linkDocumentsCommand;

    private readonly INavigationService _navigationService;
    /// <summary>
    /// The factory receives the document file, the stream of ever-linked documents and the removal
    /// observer, and returns the preview that wraps the file.
    /// </summary>
    private readonly Func<IDocumentFile, IObservable<IReadOnlyList<ILinkedDocument>>, IObserver<LinkDocumentPreviewViewModel>, LinkDocumentPreviewViewModel> _linkDocumentPreviewViewModelFactory;
    private readonly IDocumentLinker _documentLinker;
    private readonly LinkFieldWrapper _linkFieldWrapper;
    private readonly ILinkedDocumentService _linkedDocumentService;

    private readonly ReactiveCommand<Unit, Unit> _backCommand;
    /// <summary>
    /// This is the mutable backing list; Documents is a read-only view over it, so removals made by
    /// OnDocumentRemoved show up both in the bound UI and in the validation pipeline.
    /// </summary>
    private readonly ObservableCollection<LinkDocumentPreviewViewModel> _documentFilesObservableCollection;

    public LinkDocumentListPreviewViewModel(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        IEventTracker eventTracker,
        IErrorTracker errorTracker,
        INavigationService navigationService,
        Func<IDocumentFile, IObservable<IReadOnlyList<ILinkedDocument>>, IObserver<LinkDocumentPreviewViewModel>, LinkDocumentPreviewViewModel> linkDocumentPreviewViewModelFactory,
        IDocumentLinker documentLinker,
        LinkFieldWrapper linkFieldWrapper,
        IEnumerable<IDocumentFile> documentFiles,
        ILinkedDocumentService linkedDocumentService)
        : base(logger, schedulerProvider, eventTracker, errorTracker)
    {
        {
            navigationService.AssertNotNull(nameof(navigationService));
            linkDocumentPreviewViewModelFactory.AssertNotNull(nameof(linkDocumentPreviewViewModelFactory));
            documentLinker.AssertNotNull(nameof(documentLinker));
            linkFieldWrapper.AssertNotNull(nameof(linkFieldWrapper));
            documentFiles.AssertNotNull(nameof(documentFiles));
            linkedDocumentService.AssertNotNull(nameof(linkedDocumentService));

            _navigationService = navigationService;
            _linkDocumentPreviewViewModelFactory = linkDocumentPreviewViewModelFactory;

            _documentLinker = documentLinker;
            _linkFieldWrapper = linkFieldWrapper;
            _linkedDocumentService = linkedDocumentService;

            // The subject starts with an empty list so previews have a value before the service
            // call completes; as a BehaviorSubject it replays the latest list to every later
            // subscriber.
            var allEverLinkedDocumentsSubject = new BehaviorSubject<IReadOnlyList<ILinkedDocument>>(new List<ILinkedDocument>());

            // Each preview is tied to this view model's Disposables, so all of them are disposed
            // with it, including ones already removed from the list.
            _documentFilesObservableCollection = new ObservableCollection<LinkDocumentPreviewViewModel>(
                documentFiles.Select(d => 
                    _linkDocumentPreviewViewModelFactory(d, allEverLinkedDocumentsSubject, Observer.Create<LinkDocumentPreviewViewModel>(OnDocumentRemoved))
                        .DisposeWith(Disposables)
            ));

            // When the task finishes, its result replaces the empty list in the shared subject and
            // reaches every preview subscribed to it.
            _linkedDocumentService
                .GetAllEverLinkedDocumentsAsync(_linkFieldWrapper.ToLinkFieldInfo())
                .ToObservable()
                .Subscribe(allEverLinkedDocumentsSubject)
                .DisposeWith(Disposables);

            // This wraps the same collection rather than copying it.
            _documents = new ReadOnlyObservableCollection<LinkDocumentPreviewViewModel>(_documentFilesObservableCollection);

            // The command can execute unless the message level is Error. A null message yields a
            // null level, and null != Error is true, so "no problems" and warnings both leave
            // linking enabled.
            _linkDocumentsCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Link documents");
                // Linking happens before the pop. If it throws, the pop is skipped and the
                // exception goes to HandleException.
                await _documentLinker.LinkPreviewedDocumentsAsync(_linkFieldWrapper, _documents);
                await _navigationService.PopNavigationStackAsync(this, false);
            }, canExecute: this.WhenAnyValue(x => x.InformativeMessage)
                .Select(m => m?.Level != MessageLevel.Error))
                .HandleException(this);

            // Leaves the page without linking anything.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync(this, false);
            });
        }
    }

    /// <summary>
    /// Only the validation pipeline in WhenActivated assigns this, on the main thread.
    /// </summary>
    [Reactive]
    public InformativeMessage InformativeMessage { get; private set; }

    public ReadOnlyObservableCollection<LinkDocumentPreviewViewModel> Documents => _documents;

    public ReactiveCommand<Unit, Unit> LinkDocumentsCommand => _linkDocumentsCommand;

    public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

    protected override void WhenActivated(CompositeDisposable disposables)
    {
        base.WhenActivated(disposables);

        // Each AutoRefresh re-emits a change when that property changes on any preview, so a
        // rename or a new message triggers revalidation.
        var documentsObservable = _documents
            .ToObservableChangeSet()
            .AutoRefresh(x => x.InformativeMessage)
            .AutoRefresh(x => x.DocumentName);

        // StartWithEmpty gives ToCollection an initial snapshot. Throttle collapses bursts of
        // changes within 250 ms into one evaluation of the latest snapshot. The checks run in
        // priority order (invalid, error, duplicate name, warning), and the first match wins.
        var validationObservable = documentsObservable
            .AutoRefreshOnObservable(x => x.IsValid())
            .StartWithEmpty()
            .ToCollection()
            .Throttle(TimeSpan.FromMilliseconds(250))
            .Select(c =>
            {
                // There are unvalidated documents
                if (c.Any(x => !x.IsValid().Take(1).FirstAsync().Wait()))
                {
                    // Each preview's validity is read by blocking until its IsValid stream yields
                    // a first value. This runs on Throttle's scheduler, before the ObserveOn hop
                    // to the main thread.
                    return InformativeMessage.Error(
                        Strings.LinkFieldAddDocumentLinkDocumentListPreviewViewModelInvalidDocumentsErrorMessage);
                }

                // There are error documents
                if (c.Any(x => x.InformativeMessage is { Level: MessageLevel.Error }))
                {
                    // Reached only when every preview is valid but at least one carries an
                    // Error-level message.
                    return InformativeMessage.Error(
                        Strings.LinkFieldAddDocumentLinkDocumentListPreviewViewModelDocumentsWithErrorErrorMessage);
                }

                // There are documents with the same name
                if (c.GroupBy(x => Path.ChangeExtension(x.DocumentName, x.FileFormat.ToString())).Any(g => g.Count() > 1))
                {
                    // Names are compared after forcing the file format as the extension, and the
                    // comparison is case-sensitive. "Report" and "Report.pdf", both with format
                    // Pdf, both become "Report.Pdf" and collide, while "report" would not.
                    return InformativeMessage.Error(
                        Strings.LinkFieldAddDocumentLinkDocumentListPreviewViewModelDocumentsCannotBeNammedTheSameErrorMessage);
                }

                // There are document with warnings
                if (c.Any(x => x.InformativeMessage?.Level >= MessageLevel.Warning))
                {
                    // A null message compares false in the lifted >= check, and Error levels have
                    // already returned above.
                    return InformativeMessage.Warning(
                        Strings.LinkFieldAddDocumentLinkDocumentListPreviewViewModelDocumentsNeedAttentionWarningMessage);
                }

                // Null clears the banner and, through the canExecute above, re-enables linking.
                return null;

            })
            .ObserveOn(SchedulerProvider.MainThreadScheduler)
            .BindTo(this, t => t.InformativeMessage)
            .DisposeWith(disposables);
    }

    /// <summary>
    /// Previews call this through the observer given to them at construction; requests for a
    /// preview no longer in the list are ignored.
    /// </summary>
    private void OnDocumentRemoved(LinkDocumentPreviewViewModel documentViewModel)
    {
        if (!_documentFilesObservableCollection.Contains(documentViewModel))
        {
            return;
        }

        // The removal is marshalled to the main thread because the collection is bound to the UI.
        Observable.Return(documentViewModel)
            .ObserveOn(SchedulerProvider.MainThreadScheduler)
            .Subscribe(_ =>
            {
                _documentFilesObservableCollection.Remove(documentViewModel);

                // If the list is empty, navigate to previous page
                if (_documentFilesObservableCollection.Count == 0)
                {
                    EventTracker.UserEvent("Dismissing as there is no document left");
                    // The returned task is not awaited, so this callback continues as soon as the
                    // pop starts.
                    _navigationService.PopNavigationStackAsync(this, false);
                }
            });
    }
}
}
