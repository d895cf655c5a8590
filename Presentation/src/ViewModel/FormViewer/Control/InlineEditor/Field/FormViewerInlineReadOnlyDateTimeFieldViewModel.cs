/*
 * Shows a date-and-time field read only, as the raw text of the field's latest history; no parsing
 * or time-zone handling happens here. Activation binds that text to the DateTime property on the
 * main thread, and GetFieldValueAsString reports it unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Model.Form.Field;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public class FormViewerInlineReadOnlyDateTimeFieldViewModel : BaseFormViewerInlineFieldViewModel
    {
        /// <summary>
        /// A string, not System.DateTime, despite the name; set only by the activation binding.
        /// </summary>
        [Reactive] public string DateTime { get; private set; }

        /// <summary>
        /// Fixed at false, so this field cannot be edited through this view model.
        /// </summary>
        public override bool IsEditable => false;

        public FormViewerInlineReadOnlyDateTimeFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver, formFieldTemplate, allInlineFields)
        {

        }

        protected override string GetFieldValueAsString()
        {
            // Returns the bound text as is, null when there is no history.
            return DateTime;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // A null history yields null through the null-conditional access, so the shown value
            // is cleared instead of keeping a stale one.
            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Select(fieldHistory => fieldHistory?.RawValue)
                .BindTo(this, t => t.DateTime, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
