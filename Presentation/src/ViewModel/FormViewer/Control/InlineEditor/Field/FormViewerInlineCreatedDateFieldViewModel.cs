/*
 * Shows a created-date value in the inline form editor. Once activated, it copies the raw value of
 * the latest field history entry into CreatedDate. That string is what the class hands back
 * whenever the base class asks for the field's text.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Form.Field;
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

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public class FormViewerInlineCreatedDateFieldViewModel : BaseFormViewerInlineFieldViewModel
    {
        public FormViewerInlineCreatedDateFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
            IFormContext formContext, IFormFieldValueSetterResolver formFieldValueSetterResolver, IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, formFieldValueSetterResolver, formFieldTemplate, allInlineFields)
        {
        }

        /// <summary>
        /// Always false, so this field offers no editing and its value comes only from the field
        /// history.
        /// </summary>
        public override bool IsEditable => false;

        // ReSharper disable once InconsistentNaming
        [Reactive]
        public string CreatedDate { get; set; }

        /// <summary>
        /// Returns null until activation has bound a first non-null history entry.
        /// </summary>
        protected override string GetFieldValueAsString()
        {
            return CreatedDate;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);
            
            // Emits when the container or its latest history changes. Null entries are dropped, so
            // CreatedDate keeps its last value instead of being cleared, and the subscription ends
            // when the activation's disposables are disposed.
            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Where(lh => lh != null)
                .Select(lh => lh.RawValue)
                .BindTo(this, t => t.CreatedDate, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
