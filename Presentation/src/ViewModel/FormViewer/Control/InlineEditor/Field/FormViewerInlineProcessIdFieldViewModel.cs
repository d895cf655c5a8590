/*
 * Shows a process id, taken as raw text from the field's latest history, in a field that can never
 * be edited. Activation binds the history to ProcessId on the main thread, and
 * GetFieldValueAsString reports that same text.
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
    public class FormViewerInlineProcessIdFieldViewModel : BaseFormViewerInlineFieldViewModel
    {
        /// <summary>
        /// Fixed at false whatever the template or form state says, so this view model offers no
        /// editing.
        /// </summary>
        public override bool IsEditable => false;

        /// <summary>
        /// Has a public setter, but the history binding in WhenActivated overwrites it whenever a
        /// new non-null history arrives.
        /// </summary>
        [Reactive] public string ProcessId { get; set; }

        public FormViewerInlineProcessIdFieldViewModel(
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
            // Returns the raw history text unchanged; stays null until the first non-null history
            // has been bound.
            return ProcessId;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Null histories are filtered out, so once an id is shown it remains until a later
            // history replaces it rather than being blanked.
            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Where(lh => lh != null)
                .Select(lh => lh.RawValue)
                .BindTo(this, t => t.ProcessId, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
