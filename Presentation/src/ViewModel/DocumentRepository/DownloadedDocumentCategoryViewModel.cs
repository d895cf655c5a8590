/*
 * Represents one file category as a folder-like entry in a document browser. On each activation it
 * turns the category into a display name through one injected converter. It also maps the category
 * to a set of file format types through another converter and passes that set to the document
 * manager to watch downloaded documents. Every emitted document list is counted and formatted into
 * a localized subtitle. Opening the entry does not navigate by itself: the command pushes this
 * view model into an injected observer, leaving navigation to whoever subscribed to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Unit = System.Reactive.Unit;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Common.Contract;
using Common.Contract.Logger;
using Common.Reactive.Extensions;
using Common.Extension;
using Business.Contract.Manager.Document;
using Business.Contract.Model.Document;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Common.Reactive.Contract.Provider;

namespace Presentation.ViewModel.DocumentRepository
{
    // View model for displaying a downloaded document category in document browser
    public class DownloadedDocumentCategoryViewModel : ActivableBaseViewModel
    {
        private readonly IDocumentRepositoryDocumentManager _documentManager;
        private readonly ReactiveCommand<Unit, Unit> _openCommand;

        private readonly FileCategory _fileCategory;
        private readonly IObserver<DownloadedDocumentCategoryViewModel> _navigationObserver;
        /// <summary>
        /// Both converters are called only during activation, once each per activation, and always
        /// with this entry's category.
        /// </summary>
        private readonly Func<FileCategory, string> _fileCategoryNameConverter;
        private readonly Func<FileCategory, IEnumerable<FileFormatType>> _fileCategoryFileFormatTypeConverter;

        #region Constructors

        public DownloadedDocumentCategoryViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDocumentRepositoryDocumentManager documentManager,
            FileCategory fileCategory,
            IObserver<DownloadedDocumentCategoryViewModel> navigationObserver,
            Func<FileCategory, string> fileCategoryNameConverter,
            Func<FileCategory, IEnumerable<FileFormatType>> fileCategoryFileFormatTypeConverter
        ) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker
        )
        {
            documentManager.AssertNotNull(nameof(documentManager));
            navigationObserver.AssertNotNull(nameof(navigationObserver));
            fileCategoryNameConverter.AssertNotNull(nameof(fileCategoryNameConverter));
            fileCategoryFileFormatTypeConverter.AssertNotNull(nameof(fileCategoryFileFormatTypeConverter));

            _documentManager = documentManager;
            _fileCategory = fileCategory;
            _navigationObserver = navigationObserver;
            _fileCategoryNameConverter = fileCategoryNameConverter;
            _fileCategoryFileFormatTypeConverter = fileCategoryFileFormatTypeConverter;

            // Emits this instance rather than the bare category, so the observer receives the
            // whole entry and can read FileCategory, Name or Subtitle from it.
            _openCommand = ReactiveCommand.Create(() =>
            {
                Logger.Debug("Open command exec...");
                _navigationObserver.OnNext(this);
            });
        }

        #endregion

        #region Overrides

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Recomputed at every activation rather than in the constructor, so the name comes
            // from whatever the converter returns at the moment the entry becomes active.
            Name = _fileCategoryNameConverter.Invoke(_fileCategory);

            // Count() walks each emitted sequence in full. For example, a list of three documents
            // gives string.Format(template, 3), which fills the localized template's placeholder
            // with 3. The subscription ends with this activation's disposables, so the subtitle
            // stops updating while the entry is inactive.
            _documentManager.ObserveDownloadedDocuments(_fileCategoryFileFormatTypeConverter.Invoke(_fileCategory))
                .Select(documents => documents.Count())
                .Select(c => string.Format(Strings.DocumentRepositoryDocumentBrowserFolderItemCountTitle, c))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Subtitle)
                .DisposeWith(disposables);
        }

        #endregion

        #region Properties

        [Reactive] public string Name { get; private set; }

        [Reactive] public string Subtitle { get; private set; }

        public FileCategory FileCategory => _fileCategory;

        #endregion

        #region Commands

        public ReactiveCommand<Unit, Unit> OpenCommand => _openCommand;

        #endregion
    }
}
