/*
 * Shows one page of a form template by copying its page number and sizes into read-only properties
 * and wrapping its page image in a resource view model. Every value is read once in the
 * constructor, so the getters return those copies, not live template values. The image view model
 * is added to this instance's Disposables, so disposing the page also disposes the image.
 */
using System;
using System.Reactive.Disposables;
using Business.Contract.Model.Form;
using Business.Contract.Model.Resource;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.Resource;

namespace Presentation.ViewModel.FormTemplateViewer.ItemViewModel
{
    public class FormTemplateViewerFormPageTemplateViewModel : BaseViewModel
    {
        private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;
        /// <summary>
        /// Kept after construction, though no member shown reads it again.
        /// </summary>
        private readonly IFormPageTemplate _formPageTemplate;

        public FormTemplateViewerFormPageTemplateViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            Func<IResource, ResourceViewModel> resourceViewModelFactory,
            IFormPageTemplate formPageTemplate)
           : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));
            formPageTemplate.AssertNotNull(nameof(formPageTemplate));

            _resourceViewModelFactory = resourceViewModelFactory;
            _formPageTemplate = formPageTemplate;

            // Height and Width are copied separately from PaperHeight and PaperWidth. The two
            // pairs can hold different values.
            Height = formPageTemplate.Height;
            Page = formPageTemplate.Page;
            Width = formPageTemplate.Width;
            PaperHeight = formPageTemplate.PaperHeight;
            PaperWidth = formPageTemplate.PaperWidth;

            // The factory is called once, and DisposeWith returns the same instance, so PageImage
            // is the object that gets disposed with this view model.
            PageImage = _resourceViewModelFactory(formPageTemplate.FormPageTemplateImageResource).DisposeWith(Disposables);
        }

        public int Height { get; }

        public int Page { get; }

        public int Width { get; }

        public int PaperHeight { get; }

        public int PaperWidth { get; }

        public ResourceViewModel PageImage { get; }
    }
}
