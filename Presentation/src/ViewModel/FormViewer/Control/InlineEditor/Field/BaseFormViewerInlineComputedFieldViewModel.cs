/*
 * Shows a field the user cannot edit, copying the raw value of the latest field history into Value
 * on the main thread while the view model is active. GetFieldValueAsString returns that same
 * Value, so it reads null until a history with a non-empty raw value arrives.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public class BaseFormViewerInlineComputedFieldViewModel : BaseFormViewerInlineFieldViewModel
    {
        public BaseFormViewerInlineComputedFieldViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields) : base(logger,
            schedulerProvider,
            eventTracker,
            errorTracker,
            formContext,
            formFieldValueSetterResolver,
            formFieldTemplate,
            allInlineFields)
        {
        }

        /// <summary>
        /// Only the getter is overridden, so every read of IsEditable returns false whatever
        /// SetIsEditable stored, including the observable built in ToFormFieldWrapper.
        /// </summary>
        public override bool IsEditable => false;

        [Reactive]
        public string Value { get; private set; }

        protected override string GetFieldValueAsString()
        {
            return Value;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The subscription lives only while the view model is active, and the hop to the main
            // thread keeps the Value change notification on the UI thread.
            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(value =>
                {
                    // A null history and an empty RawValue both give null, so Value is either null
                    // or non-empty; a RawValue of "" clears it.
                    if (value == null || string.IsNullOrEmpty(value.RawValue))
                    {
                        Value = null;
                        return;
                    }

                    Value = value.RawValue;
                })
                .DisposeWith(disposables);
        }
    }
}
