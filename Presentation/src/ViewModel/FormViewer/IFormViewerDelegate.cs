/*
 * Streams a form's control settings and tries a control mode change, returning whether it was
 * applied. This is the same pair of members as IFormAutoFillEditorViewModelDelegate.
 */
using System;
using System.Reactive;
using Business.Contract.Model.Form;
using ReactiveUI;

namespace Presentation.ViewModel.FormViewer
{
    public interface IFormViewerDelegate
    {
        IObservable<ControlSettings> GetControlSettings(IForm form);
        bool TryChangeControlMode(IForm form, FormViewerControlMode formViewerControlMode);
    }
}
