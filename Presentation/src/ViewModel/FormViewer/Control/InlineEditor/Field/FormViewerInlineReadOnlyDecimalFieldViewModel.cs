/*
 * Shows a decimal field read only, keeping the latest history's raw text as the value instead of
 * converting it to a number. Activation binds that text to Value on the main thread, and
 * GetFieldValueAsString returns it unchanged.
 */
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using Business.Contract.Model.Form.Field;
using Common.Extension;
using System.Collections.Generic;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Disposables;
using ReactiveUI;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public class FormViewerInlineReadOnlyDecimalFieldViewModel : BaseFormViewerInlineFieldViewModel
    {
        /// <summary>
        /// Fixed at false, so this view model never allows editing.
        /// </summary>
        public override bool IsEditable => false;

        /// <summary>
        /// Kept as text, so no rounding or culture-specific number formatting is applied here.
        /// </summary>
        [Reactive] public string Value { get; private set; }

        public FormViewerInlineReadOnlyDecimalFieldViewModel(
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
            // Returns the stored text as is; null before any history exists.
            return Value;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // A null history becomes null here and clears Value, so an old number is not left on
            // screen.
            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Select(fieldHistory => fieldHistory?.RawValue)
                .BindTo(this, t => t.Value, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
