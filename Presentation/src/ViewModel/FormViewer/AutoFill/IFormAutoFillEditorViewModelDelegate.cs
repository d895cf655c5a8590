/*
 * Feeds the auto-fill editor. It streams auto-fill field view models built from the given form
 * field wrappers and a form to copy from. It also streams control settings per form and tries a
 * control mode change, returning whether it was accepted.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Form;
using Presentation.ViewModel.FormViewer.AutoFill.Field;

namespace Presentation.ViewModel.FormViewer.AutoFill
{
    public interface IFormAutoFillEditorViewModelDelegate
    {
        IObservable<IEnumerable<BaseFormAutoFillFieldViewModel>> ObserveFormAutoFillFieldViewModels(
            IEnumerable<FormFieldWrapper> formFields,
            IForm formToCopyFrom
        );

        IObservable<ControlSettings> GetControlSettings(IForm form);
        bool TryChangeControlMode(IForm form, FormViewerControlMode formViewerControlMode);
    }
}
