/*
 * Exposes the identity and title of the form held by the injected form context, reading the form
 * id, its template id and the template title once in the constructor.
 */
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Resource;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel
{
    public class FormViewerFormViewModel : ContextualBaseViewModel<IFormContext>
    {
        public FormViewerFormViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker, IFormContext formContext)
            : base(
                logger, schedulerProvider, eventTracker, errorTracker, formContext)
        {
            // These are snapshots, so later changes to Context.Form are not reflected, and a null
            // form or template throws here.
            Id = Context.Form.Id;
            FormTemplateId = Context.Form.FormTemplate.Id;
            Title = Context.Form.FormTemplate.Title;
        }

        public string Id { get; }
        public string FormTemplateId { get; }
        public string Title { get; }
    }
}
