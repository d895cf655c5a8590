/*
 * Presents one page of a form template: the page and paper dimensions are copied from the template
 * once at construction, and the page's background image is wrapped in a resource view model. That
 * image view model is added to the inherited Disposables, so its lifetime ends with theirs.
 */
using System;
using System.Reactive.Disposables;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Resource;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.Resource;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel
{
    public class FormViewerFormPageTemplateViewModel : BaseViewModel
    {
        private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;
        private readonly IFormPageTemplate _formPageTemplate;

        public FormViewerFormPageTemplateViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker,
            Func<IResource, ResourceViewModel> resourceViewModelFactory, IFormPageTemplate formPageTemplate)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Both dependencies are asserted non-null before any value is copied, so a missing
            // template fails at construction.
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));
            formPageTemplate.AssertNotNull(nameof(formPageTemplate));

            _resourceViewModelFactory = resourceViewModelFactory;
            _formPageTemplate = formPageTemplate;

            // Height/Width and PaperHeight/PaperWidth are read as separate template values; no
            // conversion is applied between them.
            Height = formPageTemplate.Height;
            Page = formPageTemplate.Page;
            Width = formPageTemplate.Width;
            PaperHeight = formPageTemplate.PaperHeight;
            PaperWidth = formPageTemplate.PaperWidth;

            PageImage = _resourceViewModelFactory(formPageTemplate.FormPageTemplateImageResource)
                .DisposeWith(Disposables);
        }

        public int Height { get; }
        public int Page { get; }
        public int Width { get; }
        public int PaperHeight { get; }
        public int PaperWidth { get; }

        public ResourceViewModel PageImage { get; }
    }
}
