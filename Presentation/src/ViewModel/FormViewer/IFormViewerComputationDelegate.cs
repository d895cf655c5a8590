/*
 * Sets up field computation for a form from streams for editability, suspension and triggers, and
 * returns an IDisposable for that setup. The result observer is optional and null by default.
 */
namespace Presentation.ViewModel.FormViewer
{
    using System;

    using Business.Contract.Model.Form;

    public interface IFormViewerComputationDelegate
    {
        IDisposable SetupFieldComputation(IForm form, IObservable<bool> isFormEditable, IObservable<bool> suspendComputation, IObservable<IComputationTrigger> triggerComputation, IObserver<ComputationExecutionResult> resultObserver = null);
    }
}
