/*
 * Shows an image field that cannot be edited, whose picture comes from the field template's image
 * preset rather than from the stored history. The field never produces history to save. Loading
 * from history only selects the preset resource and wraps it in a ResourceViewModel. A full-screen
 * command opens a modal document preview of that image, and it is enabled only once the current
 * image reports it has downloaded.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Preset;
using Business.Contract.Model.Resource;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Extension;
using Presentation.ViewModel.DocumentPreview;
using Presentation.ViewModel.Resource;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditReadOnlyImageFieldViewModel : BaseIssueEditFieldViewModel
    {
        private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;
        private readonly INavigationService _navigationService;
        private readonly Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> _documentPreviewViewModelFactory;
        private readonly ReactiveCommand<Unit, Unit> _viewImageInFullScreenCommand;

        public IssueEditReadOnlyImageFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate,
            Func<IResource, ResourceViewModel> resourceViewModelFactory,
            INavigationService navigationService,
            Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> documentPreviewViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueEditFieldViewModelDelegate,
                issueFieldTemplateHelper, issueFieldHistoryMetaDataFactory, issueFieldTemplate)
        {
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));
            navigationService.AssertNotNull(nameof(navigationService));
            documentPreviewViewModelFactory.AssertNotNull(nameof(documentPreviewViewModelFactory));
            _resourceViewModelFactory = resourceViewModelFactory;
            _navigationService = navigationService;
            _documentPreviewViewModelFactory = documentPreviewViewModelFactory;

            // Tracks IsDownloaded of whichever Image is current: Switch drops the old image's
            // stream when Image changes, a null Image maps to false, and the subscription waits
            // for the first activation, reporting false until then.
            var didDownloadObservable = this.DeferObservableSubscriptionToFirstActivation(() =>
                this
                    .WhenAnyValue(x => x.Image)
                    .Select(imageResource =>
                    {
                        return imageResource == null
                            ? Observable.Return(false)
                            : imageResource.WhenAnyValue(r => r.IsDownloaded);
                    })
                    .Switch(), 
                false, SchedulerProvider.MainThreadScheduler);

            // The command can execute only while the download observable is true, so no preview
            // starts for a missing or not yet downloaded image; its exceptions go through
            // HandleException with this view model.
            _viewImageInFullScreenCommand = ReactiveCommand
                .CreateFromTask(() => _navigationService
                    .PresentModalAsync(() =>
                            _documentPreviewViewModelFactory.Invoke(
                                DocumentPreviewViewModel.Options.From(
                                    IssueFieldTemplate.Property, Image!.FileFormatType, Image!.LoadResourceAsync
                                )
                            ),
                        true),
                    didDownloadObservable)
                .HandleException(this);
        }

        public override bool IsEditable => false;

        [Reactive] public ResourceViewModel? Image { get; private set; }

        public ReactiveCommand<Unit, Unit> ViewImageInFullScreenCommand => _viewImageInFullScreenCommand;

        
        /// <summary>
        /// Never emits, because this field has no user edits for the base class to react to.
        /// </summary>
        protected override IObservable<Unit> ValueChanged => Observable.Never<Unit>();

        protected override bool SetValueFromHistory([NotNullWhen(true)] IIssueFieldHistory? issueFieldHistory)
        {
            if (issueFieldHistory == null)
                return false;

            // The history argument only decides the return value; its content is not read.
            var typedMetaData = IssueFieldTemplate.MetaData as IReadOnlyImageFieldTemplateMetaData;

            // Only a preset whose content type is Image and whose value is set gives an image;
            // anything else, including metadata of another type, clears Image.
            if (typedMetaData?.Preset is {ContentType: PresetContentType.Image} imagePreset &&
                imagePreset.Value != null)
            {
                // Each resource view model created here joins the view model's Disposables, so it
                // is released along with the view model.
                Image = _resourceViewModelFactory(imagePreset.Value).DisposeWith(Disposables);
            }
            else
            {
                Image = null;
            }
            
            return true;
        }

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            // Read-only image fields never save history, so this check and
            // GenerateIssueFieldHistoryInfo both decline.
            return false;
        }

        internal override IIssueFieldHistoryInfo? GenerateIssueFieldHistoryInfo()
        {
            return null;
        }
    }
}
