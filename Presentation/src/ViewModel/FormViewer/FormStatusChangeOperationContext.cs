/*
 * Holds the form whose status is being changed, with its current and target status. As a
 * ReactiveObject it raises change notifications when any of the three is reassigned.
 */
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Service.Form;
using Presentation.Contract.Service.AuthenticatedOperation;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer
{
    internal class FormStatusChangeOperationContext : ReactiveObject, IFormStatusChangeOperationContext
    {
        [Reactive] public IForm Form { get; set; }
        [Reactive] public IFormStatus CurrentFormStatus { get; set; }
        [Reactive] public IFormStatus NewFormStatus { get; set; }
    }
}
