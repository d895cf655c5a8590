/*
 * Base for read-only fields whose value is fixed at construction. It exposes no setter, never
 * accepts a copied value, and turns the stored value into text with ToString.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.FormViewer.AutoFill.Field
{
    public abstract class BaseFormAutoFillReadOnlyFieldViewModel<TValue> : BaseFormAutoFillFieldViewModel
    {
        private readonly TValue _value;

        /// <summary>
        /// Requires an INotCopiableFormFieldAutoFillBehavior, which matches the fixed false
        /// returned from TrySetCopiedValueAsync.
        /// </summary>
        public BaseFormAutoFillReadOnlyFieldViewModel
            (
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IFormFieldTemplate formFieldTemplate,
                INotCopiableFormFieldAutoFillBehavior autoFillBehavior,
                bool isEditable,
                TValue value
            )
            : base(logger, schedulerProvider, eventTracker, errorTracker, formFieldTemplate, autoFillBehavior, isEditable)
        {
            _value = value;
        }

        public TValue Value => _value;

        internal override Task<bool> TrySetCopiedValueAsync()
        {
            return Task.FromResult(false);
        }

        public override Task<string> GetFieldStringValueAsync()
        {
            // Yields null when the stored reference is null. The image subclass overrides this to
            // load and encode stream data instead.
            return Task.FromResult(Value?.ToString());
        }
    }
}
