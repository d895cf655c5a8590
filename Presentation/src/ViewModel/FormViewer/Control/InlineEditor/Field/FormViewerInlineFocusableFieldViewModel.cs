/*
 * Adds a focus flag to the typed inline field base, so editors that track keyboard focus expose it
 * through IFocusableField. IsFocused is a reactive property, so writing it raises change
 * notifications. Subclasses can observe those notifications, for example to hold back saving until
 * focus leaves the field.
 */
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public abstract class FormViewerInlineFocusableFieldViewModel<TFormFieldValue> : BaseFormViewerInlineFieldViewModel<TFormFieldValue>, IFocusableField
    {
        protected FormViewerInlineFocusableFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
                IErrorTracker errorTracker, IFormContext formContext, IFormFieldValueSetterResolver formFieldValueSetterResolver, IFormFieldTemplate formFieldTemplate,
                IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields, IObserver<IComputationTrigger> computationTrigger)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver, formFieldTemplate, allInlineFields, computationTrigger)
        {
        }

        /// <summary>
        /// Starts false and is only stored here; change notifications come from the Reactive
        /// attribute weaving.
        /// </summary>
        [Reactive]
        public bool IsFocused { get; set; }
    }
}
