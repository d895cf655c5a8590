/*
 * Shows an external reference field read-only in the inline form editor. It is never editable.
 * Each activation mirrors the RawValue of the latest non-null field history into
 * ExternalReference, on the main thread. The base class reads that text back through
 * GetFieldValueAsString.
 */
using Business.Contract.Model.Common.Field.History;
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
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public class FormViewerInlineExternalReferenceFieldViewModel : BaseFormViewerInlineFieldViewModel
    {
        #region Constructor

        public FormViewerInlineExternalReferenceFieldViewModel(
           ILogger logger,
           ISchedulerProvider schedulerProvider,
           IEventTracker eventTracker,
           IErrorTracker errorTracker,
           IFormContext formContext,
           IFormFieldValueSetterResolver formFieldValueSetterResolver,
           IFormFieldTemplate formFieldTemplate,
           IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields
       ) : base(
           logger,
           schedulerProvider,
           eventTracker,
           errorTracker,
           formContext,
           formFieldValueSetterResolver,
           formFieldTemplate,
           allInlineFields
       )
        {
        }

        #endregion Constructor
        /// <summary>
        /// Always false, so the base class treats this field as display-only and no edit path
        /// reaches it.
        /// </summary>
        public override bool IsEditable => false;

        #region Properties

        /// <summary>
        /// The reference text exactly as stored in history. It is not parsed or validated here.
        /// </summary>
        [Reactive]
        public string ExternalReference { get; set; }

        #endregion Properties

        #region Methods

        protected override string GetFieldValueAsString()
        {
            return ExternalReference;
        }

        /// <summary>
        /// The history binding lives only as long as the activation's disposables. Each new
        /// activation subscribes again and receives the current history at once. Null history
        /// entries are filtered out, so an empty history leaves ExternalReference unchanged.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Update value on history change

            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Where(lh => lh != null)
                .Select(lh => lh.RawValue)
                .BindTo(this, t => t.ExternalReference, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

        }

        #endregion Methods
    }
}
