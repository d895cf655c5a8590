/*
 * Shows a read-only image taken from the field template's preset and lets the user open it full
 * screen in a modal document preview. On activation the template metadata is turned into a
 * resource view model, or null when there is no usable image preset. The full-screen command can
 * run only while that resource reports it is downloaded, and it builds preview options from the
 * template property and the image's format and loader before presenting the preview through the
 * navigation service.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Resource;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.ViewModel.DocumentPreview;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Presentation.ViewModel.Resource;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    /// <summary>
    /// Takes the image from the template's preset, not from field history, so GetFieldValueAsString
    /// has no text to report.
    /// </summary>
    public class FormViewerInlineReadOnlyImageFieldViewModel : BaseFormViewerInlineFieldViewModel
    {
        /// <summary>
        /// Creates the resource view model that wraps the preset image; each activation creates a
        /// new one.
        /// </summary>
        private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;
        private readonly INavigationService _navigationService;
        private readonly Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> _documentPreviewViewModelFactory;

        private readonly ReactiveCommand<Unit, Unit> _viewImageInFullScreenCommand;

        [Reactive] public ResourceViewModel Image { get; private set; }
        public override bool IsEditable => false;

        public ReactiveCommand<Unit, Unit> ViewImageInFullScreenCommand => _viewImageInFullScreenCommand;

        public FormViewerInlineReadOnlyImageFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields,
            Func<IResource, ResourceViewModel> resourceViewModelFactory,
            INavigationService navigationService,
            Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> documentPreviewViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver, formFieldTemplate, allInlineFields)
        {
            // The factories and the navigation service are checked before use, so missing
            // dependencies surface when the object is built rather than later when the command
            // runs.
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));
            navigationService.AssertNotNull(nameof(navigationService));
            documentPreviewViewModelFactory.AssertNotNull(nameof(documentPreviewViewModelFactory));

            _resourceViewModelFactory = resourceViewModelFactory;
            _navigationService = navigationService;
            _documentPreviewViewModelFactory = documentPreviewViewModelFactory;

            // The can-execute stream is false while Image is null and otherwise follows the
            // current image's IsDownloaded; Switch drops the old image's stream when Image
            // changes, so a previous image's download state cannot enable the command.
            var deferredCanViewFullScreen = this
                .DeferObservableSubscriptionToFirstActivation(() => this
                    .WhenAnyValue(x => x.Image)
                    .Select(imageResource => {
                        if (imageResource == null)
                        {
                            return Observable.Return(false);
                        }

                        return imageResource.WhenAnyValue(r => r.IsDownloaded);
                    })
                    .Switch(), false, SchedulerProvider.MainThreadScheduler, true);

            _viewImageInFullScreenCommand = ReactiveCommand
                .CreateFromTask(() => {
                    // Reads Image when the command runs; the can-execute stream only allows this
                    // while Image is non-null and downloaded.
                    var options = DocumentPreviewViewModel.Options
                        .From(
                            FormFieldTemplate.Property,
                            Image.FileFormatType,
                            Image.AsyncResourceLoader
                        );

                    // Presents the preview modally through the navigation service, passing true as
                    // the second argument of PresentModalAsync.
                    var documentPreviewViewModel = _documentPreviewViewModelFactory(options);
                    return _navigationService.PresentModalAsync(documentPreviewViewModel, true);
                }, deferredCanViewFullScreen)
                .HandleException(this, true);
        }

        protected override string GetFieldValueAsString()
        {
            // Always null, because an image has no text form here.
            return null;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Metadata that is not image-template metadata becomes null, which the next step maps
            // to no image.
            this.WhenAnyValue(x => x.FormFieldTemplate.MetaData)
                .Select(m => m as IReadOnlyImageFieldTemplateMetaData)
                .Select(m => {
                    var preset = m?.Preset;
                    // No image is shown when the preset is missing, its content type is not Image,
                    // or its value is null; all three cases bind null to Image.
                    if (preset == null || preset.ContentType != Business.Contract.Model.Preset.PresetContentType.Image || preset.Value == null)
                    {
                        return null;
                    }
                    // The new resource view model is added to this activation's disposables, so it
                    // is disposed on deactivation, and a metadata change creates another one while
                    // earlier ones stay alive until then.
                    return _resourceViewModelFactory(preset.Value).DisposeWith(disposables);
                })
                .BindTo(this, t => t.Image, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

        }
    }
}
