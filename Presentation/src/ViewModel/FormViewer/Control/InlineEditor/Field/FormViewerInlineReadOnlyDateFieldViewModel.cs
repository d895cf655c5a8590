/*
 * Shows a date field read only, as the raw text of the field's latest history, without parsing or
 * formatting it here. Activation binds that text to Date on the main thread, and
 * GetFieldValueAsString returns the same string.
 */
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
    public class FormViewerInlineReadOnlyDateFieldViewModel : BaseFormViewerInlineFieldViewModel
    {
        /// <summary>
        /// Set only by the activation binding; holds the history text as stored, not a DateTime
        /// value.
        /// </summary>
        [Reactive] public string Date { get; private set; }

        /// <summary>
        /// Fixed at false, so the date can never be edited through this view model.
        /// </summary>
        public override bool IsEditable => false;

        public FormViewerInlineReadOnlyDateFieldViewModel(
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
            // Returns Date as is, which is null while no history exists.
            return Date;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // A null history is passed on as null through the null-conditional access, so Date is
            // cleared rather than keeping an older value.
            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Select(fieldHistory => fieldHistory?.RawValue)
                .BindTo(this, t => t.Date, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
