/*
 * Shows, read-only, the raw value of the latest field history as CreatedByUser, bound on the main
 * thread while the view model is active. The same text is returned by GetFieldValueAsString.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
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
    public class FormViewerInlineCreatedByUserFieldViewModel : BaseFormViewerInlineFieldViewModel
    {
        public FormViewerInlineCreatedByUserFieldViewModel(ILogger logger,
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
        /// Overriding only the getter means IsEditable always reads false here, whatever
        /// SetIsEditable was given.
        /// </summary>
        public override bool IsEditable => false;

        [Reactive]
        public string CreatedByUser { get; set; }

        protected override string GetFieldValueAsString()
        {
            return CreatedByUser;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // A null history is filtered out, leaving the last shown user in place. An empty
            // RawValue is bound as an empty string rather than null.
            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Where(lh => lh != null)
                .Select(lh => lh.RawValue)
                .BindTo(this, t => t.CreatedByUser, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
