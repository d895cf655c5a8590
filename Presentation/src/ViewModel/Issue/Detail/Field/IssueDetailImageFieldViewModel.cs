/*
 * Shows an image issue field and opens it in a modal document preview when it is selected.
 * UpdateFrom evaluates the display template against the issue context and a history entry into a
 * resource view model. It then disposes the previous image, registers the new one with the view
 * model's disposables, and sets HasValue by whether an image was produced. The selection command
 * is enabled only while an image is present and reports itself downloaded. That enablement stream
 * is deferred until first activation and delivered on the main-thread scheduler.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.ViewModel.DocumentPreview;
using Presentation.Extension;
using Presentation.Contract.Helper.Issue;
using Presentation.ViewModel.Resource;

namespace Presentation.ViewModel.Issue.Detail.Field
{
    public class IssueDetailImageFieldViewModel : BaseIssueDetailFieldViewModel<IIssueFieldDisplayFieldTemplate>, IFieldHistoryIssueDetailFieldViewModel
    {
        private readonly ReactiveCommand<Unit, Unit> _imageSelectedCommand;
        private readonly INavigationService _navigationService;
        private readonly IIssueDisplayFieldTemplateHelper _issueDisplayFieldTemplateHelper;
        /// <summary>
        /// Called with preview options at navigation time, so no preview view model exists until
        /// the user selects the image.
        /// </summary>
        private readonly Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> _documentPreviewViewModelFactory;

        [Reactive]
        public IResourceViewModel Image { get; private set; }

        public ReactiveCommand<Unit, Unit> ImageSelectedCommand => _imageSelectedCommand;

        public IIssueFieldTemplate IssueFieldTemplate => IssueDisplayFieldTemplate.FieldTemplate;

        public IssueDetailImageFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueContext issueContext,
            IIssueFieldDisplayFieldTemplate issueDisplayFieldTemplate,
            INavigationService navigationService,
            IIssueDisplayFieldTemplateHelper issueDisplayFieldTemplateHelper,
            Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> documentPreviewViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueContext, issueDisplayFieldTemplate)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            issueDisplayFieldTemplateHelper.AssertNotNull(nameof(issueDisplayFieldTemplateHelper));
            documentPreviewViewModelFactory.AssertNotNull(nameof(documentPreviewViewModelFactory));

            _navigationService = navigationService;
            _issueDisplayFieldTemplateHelper = issueDisplayFieldTemplateHelper;
            _documentPreviewViewModelFactory = documentPreviewViewModelFactory;

            // The condition is true only when Image is non-null and its IsDownloaded is true. It
            // watches the nested IsDownloaded, so swapping Image, or a download completing, both
            // re-evaluate it. False is handed to the deferral helper along with the main-thread
            // scheduler.
            var whenImageIsDownloaded = this.DeferObservableSubscriptionToFirstActivation(() =>
                this.WhenAnyValue(t => t.Image, t => t.Image.IsDownloaded, (image, isDownloaded) => image != null && isDownloaded),
                false, SchedulerProvider.MainThreadScheduler);

            // Image is read when the command runs, not when it is created, so the preview uses
            // whichever image UpdateFrom set last. The preview is built from that image's
            // FileFormatType and its LoadResourceAsync, with null as the first option.
            _imageSelectedCommand = ReactiveCommand.CreateFromTask(() =>
                _navigationService.PresentModalAsync<DocumentPreviewViewModel>(() =>
                    _documentPreviewViewModelFactory(DocumentPreviewViewModel.Options.From(null, Image.FileFormatType, Image.LoadResourceAsync))
                    , true),
                whenImageIsDownloaded);
        }

        public void UpdateFrom(IIssueFieldHistory issueFieldHistory)
        {
            var image = _issueDisplayFieldTemplateHelper.EvaluateDisplayFieldTemplate<IResourceViewModel>(Context, IssueDisplayFieldTemplate, issueFieldHistory);

            // Releases the previous image before replacing it, so repeated updates do not keep
            // every earlier resource alive until this view model is disposed.
            Image?.Dispose();

            if (image != null)
            {
                // Ties the new image's lifetime to this view model's disposables, so it is
                // released even if no later update replaces it.
                image.DisposeWith(Disposables);
            }

            Image = image;
            // A null evaluation clears Image and HasValue together, which also turns the selection
            // command's condition false.
            HasValue = image != null;
        }
    }
}
