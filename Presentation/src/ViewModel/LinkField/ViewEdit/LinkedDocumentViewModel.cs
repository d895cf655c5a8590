/*
 * Keeps two display strings for a linked document, the formatted file size and a localized "last
 * modified" line, up to date. It builds on BaseDocumentViewModel and adds the two properties plus
 * the date converter and formatter. It writes the properties only through bindings set up when the
 * view model is activated. Those bindings push values on the main thread and end when the
 * activation's disposables are disposed.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Connectivity;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.File;
using Business.Contract.Manager.Document;
using Business.Contract.Service.Document;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Converter.DateTime;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Formatter.File;
using Presentation.ViewModel.Document;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Model.Document;
using Presentation.Resources.i18n;

namespace Presentation.ViewModel.LinkField.ViewEdit
{
    public class LinkedDocumentViewModel : BaseDocumentViewModel<ILinkedDocument>
    {
        /// <summary>
        /// Turns the document's stored timestamp into local time before _dateTimeFormatter renders
        /// it.
        /// </summary>
        private readonly IDateTimeConverter _dateTimeConverter;
        private readonly IDateTimeFormatter _dateTimeFormatter;

        public LinkedDocumentViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDocumentViewModelDelegate<ILinkedDocument> documentViewModelDelegate,
            ILinkedDocumentService documentService,
            ILinkedDocumentDocumentManager documentManager,
            IConnectivityService connectivityService,
            IFileSizeFormatter fileSizeFormatter,
            ITimeFormatter timeFormatter,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            IFileThumbnailService fileThumbnailService,
            ILinkedDocument document,
            IDateTimeConverter dateTimeConverter,
            IDateTimeFormatter dateTimeFormatter)
            : base(logger,
                 schedulerProvider,
                 eventTracker,
                 errorTracker,
                 documentViewModelDelegate,
                 documentService,
                 documentManager,
                 connectivityService,
                 fileSizeFormatter,
                 timeFormatter,
                 dialogService,
                 dialogConfigurationFactory,
                 fileThumbnailService,
                 document)
        {
            // The two date dependencies are only used inside the activation bindings, so they are
            // checked here at construction.
            _ = dateTimeConverter.AssertNotNull(nameof(dateTimeConverter));
            _ = dateTimeFormatter.AssertNotNull(nameof(dateTimeFormatter));

            _dateTimeConverter = dateTimeConverter;
            _dateTimeFormatter = dateTimeFormatter;
        }

        #region Observables

        /// <summary>
        /// Set only by the binding in WhenActivated, so it stays null until the view model is first
        /// activated.
        /// </summary>
        [Reactive]
        public string FileSize { get; private set; }

        [Reactive]
        public string LastModifiedDate { get; private set; }

        #endregion

        #region Overrides

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // The base runs first, so its bindings are added to the same disposables and end
            // together with these.
            base.WhenActivated(disposables);

            // WhenAnyValue emits the current value at once and again on each change. This includes
            // a new Document instance, so the text never lags the document.
            this.WhenAnyValue(x => x.Document.FileSize)
                .Select((int size) => FileSizeFormatter.Format(size))
                .BindTo(this, t => t.FileSize, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            // The date goes through three steps in a fixed order: conversion to local time, then
            // formatting, then insertion into the localized template.
            this.WhenAnyValue(x => x.Document.LastModifiedDate)
                .Select((d) => string.Format(Strings.LinkFieldLinkedDocumentViewModelLastModifiedDate,
                    _dateTimeFormatter.Format(_dateTimeConverter.ToLocalDateTime(d))))
                .BindTo(this, t => t.LastModifiedDate, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        #endregion
    }
}
