/*
 * Holds the shared state of one inline form field: its template, its editability, and a reactive
 * container whose LatestFieldHistory is pushed in by UpdateFrom and watched by subclasses.
 * ToFormFieldWrapper bundles that state, along with live observables of IsEditable and the
 * history, for use by the value setter. The generic layer adds saving. SetFieldValueAsync and
 * ClearFieldValueAsync resolve a setter for the template and pass it this field and a wrapper of
 * every field in the shared collection. When the setter returns true, they push a
 * field-value-change trigger to the computation observer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Contexts;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public abstract class BaseFormViewerInlineFieldViewModel : ContextualActivableBaseViewModel<IFormContext>,
        IValidatableViewModel,
        IFieldHistoryFormViewerInlineFieldViewModel
    {
        private readonly IFormFieldTemplate _formFieldTemplate;
        /// <summary>
        /// Shared collection whose members are each wrapped and passed to the setter on every save
        /// or clear.
        /// </summary>
        private readonly IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> _allInlineFields;
        private readonly IFormFieldValueSetterResolver _formFieldValueSetterResolver;
        /// <summary>
        /// Created once per instance and never replaced, so chains on
        /// IsolationContainer.LatestFieldHistory keep seeing each later UpdateFrom.
        /// </summary>
        private readonly DataContainer _propertyIsolationContainer;

        protected BaseFormViewerInlineFieldViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields)
            : base(logger, schedulerProvider, eventTracker, errorTracker, formContext)
        {
            // Only these three arguments are checked here; the others go straight to the base
            // constructor.
            formFieldValueSetterResolver.AssertNotNull(nameof(formFieldValueSetterResolver));
            formFieldTemplate.AssertNotNull(nameof(formFieldTemplate));
            allInlineFields.AssertNotNull(nameof(allInlineFields));

            _formFieldValueSetterResolver = formFieldValueSetterResolver;
            _formFieldTemplate = formFieldTemplate;
            _allInlineFields = allInlineFields;
            _propertyIsolationContainer = new DataContainer();

            // Copied once from the template. Id cannot change afterwards, FieldLabel can be reset
            // by subclasses, and IsMandatory only by this class.
            Id = _formFieldTemplate.Id;
            FieldLabel = _formFieldTemplate.Property;
            IsMandatory = _formFieldTemplate.IsMandatory;
        }

        public ValidationContext ValidationContext { get; } = new ValidationContext();

        public string Id { get; }

        [Reactive]
        public string FieldLabel { get; protected set; }

        [Reactive]
        public bool IsMandatory { get; private set; }

        /// <summary>
        /// Starts false until SetIsEditable is called; a subclass that overrides the getter decides
        /// what every reader sees.
        /// </summary>
        [Reactive]
        public virtual bool IsEditable { get; private set; }

        public IFormFieldTemplate FormFieldTemplate => _formFieldTemplate;

        internal DataContainer IsolationContainer => _propertyIsolationContainer;

        protected IFormFieldValueSetterResolver FormFieldValueSetterResolver => _formFieldValueSetterResolver;

        protected IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> AllInlineFields => _allInlineFields;

        /// <summary>
        /// Only swaps the history in the container; the subclasses' WhenActivated subscriptions do
        /// the reacting.
        /// </summary>
        public void UpdateFrom(IFormFieldHistory formFieldHistory)
        {
            IsolationContainer.LatestFieldHistory = formFieldHistory;
        }

        public void SetIsEditable(bool isEditable)
        {
            IsEditable = isEditable;
        }

        protected abstract string GetFieldValueAsString();

        /// <summary>
        /// Builds a new wrapper on each call. LatestFormFieldHistory is fixed to the history at
        /// call time, while the two observables keep following later changes.
        /// </summary>
        internal FormFieldWrapper ToFormFieldWrapper()
        {
            return new FormFieldWrapper
            {
                FormFieldTemplate = FormFieldTemplate,
                Form = Context.Form,
                IsEditable = this.WhenAnyValue(x => x.IsEditable),
                LatestFormFieldHistory = IsolationContainer.LatestFieldHistory,
                LatestFormFieldHistoryObservable = this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
            };
        }

        internal class DataContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public IFormFieldHistory LatestFieldHistory { get; set; }

            /// <summary>
            /// Read by SetFieldValueAsync as the input source of a save.
            /// </summary>
            [Reactive]
            public DataInputInfo? DataInputInfo { get; set; }
        }
    }

    /// <summary>
    /// Adds saving for fields whose value has type TFormFieldValue; that type and the template
    /// choose which setter the resolver returns.
    /// </summary>
    public abstract class BaseFormViewerInlineFieldViewModel<TFormFieldValue> : BaseFormViewerInlineFieldViewModel
    {
        /// <summary>
        /// Receives a trigger after a save or clear for which the setter returned true.
        /// </summary>
        private readonly IObserver<IComputationTrigger> _computationTrigger;

        protected BaseFormViewerInlineFieldViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields,
            IObserver<IComputationTrigger> computationTrigger) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker,
            formContext,
            formFieldValueSetterResolver,
            formFieldTemplate,
            allInlineFields)
        {
            computationTrigger.AssertNotNull(nameof(computationTrigger));

            _computationTrigger = computationTrigger;
        }

        protected async Task SetFieldValueAsync(TFormFieldValue value)
        {
            // Resolved anew on every call rather than cached.
            var formFieldValueSetter = FormFieldValueSetterResolver.GetFormFieldValueSetter<TFormFieldValue>(FormFieldTemplate);

            // Without a recorded input source, the save is reported as manual input.
            var dataInputInfo = IsolationContainer.DataInputInfo ?? new DataInputInfo(DataInputType.Manual, null);
            // The setter gets the form, this field's wrapper, wrappers of every field in
            // AllInlineFields, the value and the input info, and returns a flag that decides
            // whether a trigger follows.
            var computedFieldsUpdated = await formFieldValueSetter.SetFieldValueAsync(Context.Form,
                ToFormFieldWrapper(),
                AllInlineFields.Select(x => x.ToFormFieldWrapper()),
                value,
                dataInputInfo);

            if (computedFieldsUpdated)
            {
                // The trigger carries only this field's wrapper, built after the await so its
                // history snapshot is the one current at that moment.
                _computationTrigger.OnNext(FieldValueChangeComputationTrigger.Create(new[] { ToFormFieldWrapper() }));
            }
        }

        protected async Task ClearFieldValueAsync()
        {
            var formFieldValueSetter = FormFieldValueSetterResolver.GetFormFieldValueSetter<TFormFieldValue>(FormFieldTemplate);

            // A clear always reports manual input; the container's DataInputInfo is ignored here.
            var computedFieldsUpdated = await formFieldValueSetter.ClearFieldValueAsync(Context.Form,
                ToFormFieldWrapper(),
                AllInlineFields.Select(x => x.ToFormFieldWrapper()),
                new DataInputInfo(DataInputType.Manual, null));

            if (computedFieldsUpdated)
            {
                _computationTrigger.OnNext(FieldValueChangeComputationTrigger.Create(new[] { ToFormFieldWrapper() }));
            }
        }
    }
}
