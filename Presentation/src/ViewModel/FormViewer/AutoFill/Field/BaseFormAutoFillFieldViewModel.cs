/*
 * Base view models for one auto-fill form field. The non-generic class reads the label, mandatory
 * flag, page and sort order from the field template, holds the auto-fill behavior and an optional
 * attachment, and declares how a field yields its text and takes a copied value. The generic
 * subclass adds a settable Value that raises change notifications, renders it with ToString, and
 * hands copying to the behavior when the behavior supports it.
 */
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public abstract class BaseFormAutoFillFieldViewModel : ActivableBaseViewModel
    {
        private readonly IFormFieldTemplate _formFieldTemplate;
        private readonly IFormFieldAutoFillBehavior _formFieldAutoFillBehavior;
        private readonly bool _isEditable;
        private readonly int _sort;

        public BaseFormAutoFillFieldViewModel
            (
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IFormFieldTemplate formFieldTemplate,
                IFormFieldAutoFillBehavior formFieldAutoFillBehavior,
                bool isEditable
            )
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            formFieldTemplate.AssertNotNull(nameof(formFieldTemplate));
            formFieldAutoFillBehavior.AssertNotNull(nameof(formFieldAutoFillBehavior));

            _formFieldTemplate = formFieldTemplate;
            _formFieldAutoFillBehavior = formFieldAutoFillBehavior;
            _isEditable = isEditable;
            // Sort comes from the first field box only and is fixed at construction. First()
            // throws InvalidOperationException when the template has no field boxes, so every
            // template passed in needs at least one.
            _sort = _formFieldTemplate.FieldBoxes.First().Sort;
        }

        public string FieldLabel => _formFieldTemplate.Property;

        public bool IsMandatory => _formFieldTemplate.IsMandatory;

        public bool IsEditable => _isEditable;

        public int Sort => _sort;

        public int Page => _formFieldTemplate.Page;

        /// <summary>
        /// This starts as null and is only set through Attach. The Reactive attribute makes
        /// ReactiveUI.Fody raise property-change notifications when the value is replaced.
        /// </summary>
        [Reactive]
        public IFieldAttachement FieldAttachement { get; private set; }

        public IFormFieldAutoFillBehavior Behavior => _formFieldAutoFillBehavior;

        internal IFormFieldTemplate FormFieldTemplate => _formFieldTemplate;

        public abstract Task<string> GetFieldStringValueAsync();

        /// <summary>
        /// Returns whether a copied value was applied. The implementations shown return a completed
        /// false when no copy takes place.
        /// </summary>
        internal abstract Task<bool> TrySetCopiedValueAsync();

        internal void Attach(IFieldAttachement fieldAttachement)
        {
            FieldAttachement = fieldAttachement;
        }

    }

    public abstract class BaseFormAutoFillFieldViewModel<TValue> : BaseFormAutoFillFieldViewModel
    {
        public BaseFormAutoFillFieldViewModel
            (
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IFormFieldTemplate formFieldTemplate,
                IFormFieldAutoFillBehavior formFillAutoFieldBehavior,
                bool isEditable
            )
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, formFillAutoFieldBehavior, isEditable)
        {
        }

        /// <summary>
        /// The internal setter lets code in this assembly fill the value, while bindings observe
        /// each change through the Reactive attribute.
        /// </summary>
        [Reactive]
        public TValue Value { get; internal set; }

        public override Task<string> GetFieldStringValueAsync()
        {
            // A null reference Value gives null, not an empty string. Value-type values are always
            // formatted.
            return Task.FromResult(Value?.ToString());
        }

        internal override Task<bool> TrySetCopiedValueAsync()
        {
            // Copying only happens when the behavior also implements
            // ICopiableFormFieldAutoFillBehavior. Otherwise a completed false is returned and
            // nothing changes.
            return this.Behavior is ICopiableFormFieldAutoFillBehavior copiableBehavior
                ? copiableBehavior.TrySetCopiedValueAsync()
                : Task.FromResult(false);
        }

    }
}
