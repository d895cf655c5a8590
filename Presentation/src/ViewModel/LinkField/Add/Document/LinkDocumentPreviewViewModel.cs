/*
 * Presents one file chosen for linking: its editable name, size, format, thumbnail, validation
 * message and the actions that can be applied to it. The current file sits in
 * PropertyIsolationContainer, and each derived value is a reactive chain off that property. When
 * an action pushes a replacement file, validation reruns, the action list is rebuilt and the
 * displayed details refresh. Validation results are published once and shared by the message
 * pipeline and a validation rule, connected only after both have subscribed. Removal asks for
 * confirmation and, on "ok", sends this view model to the supplied observer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Document;
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Formatter.File;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using ApplicationService.Contract.Dialog;

namespace Presentation.ViewModel.LinkField.Add.Document
{
    public class LinkDocumentPreviewViewModel : ActivableBaseViewModel, IValidatableViewModel
    {
        private readonly IFileSizeFormatter _fileSizeFormatter;
        private readonly IDocumentValidator _documentValidator;
        private readonly IDocumentActionProvider _documentActionProvider;
        private readonly IDialogService _dialogService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly IObservable<IReadOnlyList<ILinkedDocument>> _allEverLinkedDocuments;
        /// <summary>
        /// Holds the current file; every pipeline in this class observes DocumentFile through this
        /// container.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly Func<IDocumentAction, IObservable<IDocumentFile>, IObserver<IDocumentFile>, BaseDocumentActionViewModel>
            _documentActionViewModelFactory;
        private readonly ReactiveCommand<bool, Unit> _setIsSelectedCommand;
        private readonly ReactiveCommand<Unit, Unit> _removeCommand;
        private readonly ReadOnlyObservableCollection<BaseDocumentActionViewModel> _documentActionViewModels;

        public ValidationContext ValidationContext { get; } = new ValidationContext();

        public LinkDocumentPreviewViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFileSizeFormatter fileSizeFormatter,
            IDocumentValidator documentValidator,
            IDocumentActionProvider documentActionProvider,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            IDocumentFile documentFile,
            IObservable<IReadOnlyList<ILinkedDocument>> allEverLinkedDocuments,
            IObserver<LinkDocumentPreviewViewModel> removeDocumentObserver,
            Func<IDocumentAction, IObservable<IDocumentFile>, IObserver<IDocumentFile>, BaseDocumentActionViewModel>
                documentActionViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            fileSizeFormatter.AssertNotNull(nameof(fileSizeFormatter));
            documentValidator.AssertNotNull(nameof(documentValidator));
            documentActionProvider.AssertNotNull(nameof(documentActionProvider));
            dialogService.AssertNotNull(nameof(dialogService));
            documentActionProvider.AssertNotNull(nameof(documentActionProvider));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            allEverLinkedDocuments.AssertNotNull(nameof(allEverLinkedDocuments));
            documentActionViewModelFactory.AssertNotNull(nameof(documentActionViewModelFactory));

            _fileSizeFormatter = fileSizeFormatter;
            _documentValidator = documentValidator;
            _documentActionProvider = documentActionProvider;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _allEverLinkedDocuments = allEverLinkedDocuments;
            _documentActionViewModelFactory = documentActionViewModelFactory;

            // The view model takes ownership of the initial file and disposes it together with its
            // own disposables.
            documentFile.DisposeWith(Disposables);

            _propertyIsolationContainer = new PropertyIsolationContainer { DocumentFile = documentFile };
            // Set once from the initial file's name without extension, e.g. "scan.pdf" becomes
            // "scan"; later file replacements leave this user-editable name unchanged.
            DocumentName = Path.GetFileNameWithoutExtension(_propertyIsolationContainer.DocumentFile.Name);
            // Switch drops the result of a validation still running when a newer file arrives, so
            // only the latest file's result flows on. Publish runs the validator once per file for
            // both subscribers below, and nothing runs until Connect at the end of the
            // constructor.
            var documentValidationResult = this.WhenAnyValue(x => x._propertyIsolationContainer.DocumentFile)
                .Select(f => _documentValidator.ValidateAsync(f).ToObservable())
                .Switch()
                .Publish();

            var documentActionSourceList = new SourceList<IDocumentAction>();

            // Each new file rebuilds the action list in one Edit, so downstream sees a single
            // batch: the old actions are removed and the provider's actions for this file are
            // added.
            this.WhenAnyValue(x => x._propertyIsolationContainer.DocumentFile)
                .WhereNotNull()
                .Subscribe(
                    document =>
                    {
                        documentActionSourceList.Edit(
                            l =>
                            {
                                l.Clear();

                                l.AddRange(_documentActionProvider.GetDocumentActions(document));
                            });
                    })
                .DisposeWith(Disposables);

            // Each action becomes a view model that gets the current-file stream and an observer
            // that replaces the file. A replacement file triggers the rebuild above, so the view
            // models for the previous file are removed and DisposeMany disposes them. Results are
            // bound on the main thread, and a batch of more than 25 changes is posted as a single
            // reset.
            documentActionSourceList
                .Connect()
                .Transform(a => _documentActionViewModelFactory.Invoke(
                    a,
                    this.WhenAnyValue(x => x._propertyIsolationContainer.DocumentFile),
                    Observer.Create<IDocumentFile>(b => _propertyIsolationContainer.DocumentFile = b)))
                .DisposeMany()
                .Sort(
                    SortExpressionComparer<BaseDocumentActionViewModel>.Ascending(x => x switch
                    {
                        UserInteractionDocumentActionViewModel _ => 0,
                        UserEnabledDocumentActionViewModel _ => 1,
                        _ => int.MaxValue
                    }),

                    resetThreshold: 50)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _documentActionViewModels, 25)
                .Subscribe()
                .DisposeWith(Disposables);

            // CombineLatest emits only after the validation result, the linked-document list and
            // the name with extension have each produced a value, and then on every change to any
            // of them. Already linked names are collected into a case-sensitive set for lookup.
            documentValidationResult
                .Select(x => x.InformativeMessage)
                .CombineLatest(
                    _allEverLinkedDocuments.Select(documents =>
                        new HashSet<string>(
                            documents.GroupBy(d => d.Name).Select(g => g.Key))),
                    this.WhenAnyValue(x => x.DocumentNameWithExtension),
                    (validationMessage, allEverLinkedDocumentNames, documentNameWithExtension) =>
                    {
                        // An error from the validator takes precedence over the duplicate-name
                        // notice.
                        var isErrorMessage = validationMessage?.Level == MessageLevel.Error;
                        if (isErrorMessage)
                        {
                            return validationMessage;
                        }

                        // A null or extensionless name such as "README" never counts as a
                        // duplicate. If "scan.pdf" matches an already linked document name, the
                        // same-name info message replaces any non-error validation message.
                        var hasExtension = Path.HasExtension(documentNameWithExtension);
                        var hasAnotherDocumentWithSameName =
                            allEverLinkedDocumentNames.Contains(documentNameWithExtension);

                        return !hasExtension || !hasAnotherDocumentWithSameName
                            ? validationMessage
                            : InformativeMessage.Info(
                                Strings
                                    .LinkFieldAddDocumentLinkDocumentPreviewViewModelDocumentWithSameNameExisisInfoMessage);
                    })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.InformativeMessage)
                .DisposeWith(Disposables);

            // Tracks the event, then shows a confirmation dialog and waits for the user's choice.
            _removeCommand = ReactiveCommand.CreateFromTask(
                async () =>
                {
                    EventTracker.UserEvent("Remove document");

                    var userStopped = (await _dialogService
                            .ShowAsync(
                                _dialogConfigurationFactory
                                    .CreateAreYouSureConfirmationDialog(
                                        null,
                                        null,
                                        "ok",
                                        "cancel")))
                        .ButtonClicked?.Id is "ok";

                    // True only when the clicked button's id is "ok"; a dialog closed with no
                    // button (ButtonClicked null) compares false, so the document stays.
                    if (userStopped)
                    {
                        removeDocumentObserver.OnNext(this);
                    }
                });

            // validation rules
            DocumentNameRule = this.ValidationRule(
                viewModel => viewModel.DocumentName,
                name => !string.IsNullOrEmpty(name),
                userName => Strings
                    .LinkFieldAddDocumentLinkDocumentPreviewViewModelNameCannotBeEmptyValidationErrorMessage);

            // Ties the view model's validity to the validator's IsValid for the current file, with
            // empty message text; the validator's message reaches the user through
            // InformativeMessage.
            this.ValidationRule(
                documentValidationResult.Select(r => r.IsValid),
                string.Empty);

            // Connecting last starts the validation chain after both subscribers above are
            // attached, so neither misses the result for the initial file; the connection is
            // disposed with the view model.
            documentValidationResult.Connect().DisposeWith(Disposables);
        }

        [Reactive]
        public string DocumentName { get; set; }

        public ValidationHelper DocumentNameRule { get; private set; }

        /// <summary>
        /// Derived on activation from DocumentName plus the current file path's extension, and
        /// stays null until then.
        /// </summary>
        [Reactive]
        public string DocumentNameWithExtension { get; private set; }

        [Reactive]
        public FileFormatType FileFormat { get; private set; }

        [Reactive]
        public string FileSize { get; private set; }

        [Reactive]
        public InformativeMessage InformativeMessage { get; private set; }

        public ReactiveCommand<bool, Unit> SetIsSelectedCommand => _setIsSelectedCommand;

        public ReactiveCommand<Unit, Unit> RemoveCommand => _removeCommand;

        /// <summary>
        /// A delegate rather than a stream, so the view decides when to load the thumbnail; a new
        /// delegate is bound for each file.
        /// </summary>
        [Reactive]
        public Func<Task<Stream>> AsyncDocumentThumbnailProvider { get; private set; }

        public ReadOnlyObservableCollection<BaseDocumentActionViewModel> DocumentActions =>
            _documentActionViewModels;

        internal PropertyIsolationContainer IsolationContainer => _propertyIsolationContainer;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            this.WhenAnyValue(x => x._propertyIsolationContainer
                    .DocumentFile)
                .Select(
                    f => !f.FileLength.HasValue
                        ? null
                        : _fileSizeFormatter.Format(f.FileLength.Value))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.FileSize)
                .DisposeWith(disposables);

            // Follows FileFormat through the file, so it updates when the file is replaced and
            // also when the current file raises a change for its format.
            this.WhenAnyValue(
                    x => x._propertyIsolationContainer
                        .DocumentFile.FileFormat)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.FileFormat)
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x._propertyIsolationContainer.DocumentFile)
                .Select(documentFile => new Func<Task<Stream>>(documentFile.GetDocumentThumbnailAsync))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.AsyncDocumentThumbnailProvider)
                .DisposeWith(disposables);

            // The extension comes from the file path, not from the edited name: DocumentName
            // "Invoice" with a path ending in "scan.pdf" gives "Invoice.pdf", and a path without
            // an extension leaves the name as it is.
            this.WhenAnyValue(x => x.DocumentName, x => x._propertyIsolationContainer.DocumentFile.FilePath)
                .Select(x =>
                {
                    var (documentName, documentFilePath) = x;
                    var hasExtension = Path.HasExtension(documentFilePath);
                    return !hasExtension
                        ? documentName
                        : documentName + Path.GetExtension(documentFilePath);
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.DocumentNameWithExtension)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Reactive holder for the current file, so the outer chains can follow DocumentFile
        /// through WhenAnyValue and action view models can replace it.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public IDocumentFile DocumentFile { get; set; }
        }
    }
}
