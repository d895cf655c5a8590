/*
 * Streams the inline editor's field view models from a form context, an observable of whether the
 * form is editable, and an observer that receives computation triggers.
 */
using System;
using System.Collections.Generic;
using Presentation.Contract.Context;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor
{
    public interface IInlineEditorFormViewerDelegate
    {
        IObservable<IEnumerable<BaseFormViewerInlineFieldViewModel>> ObserveFormViewerInlineFieldViewModels(
            IFormContext formContext,
            IObservable<bool> isFormEditable,
            IObserver<IComputationTrigger> computationTriggerObserver
        );
    }
}
