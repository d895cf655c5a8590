/*
 * Three abstract view models represent one field of an issue in an auto-fill editor that copies
 * values from another issue. The non-generic base holds the field template and auto-fill behavior.
 * It exposes the label, mandatory flag, editability and sort key that the editor filters and sorts
 * on. It also declares TrySetCopiedValueAsync, which the editor awaits per field on save. The
 * generic editable variant keeps a mutable, change-notifying Value and hands copying to its
 * behavior when that behavior is copiable. The read-only variant keeps a value fixed at
 * construction and always reports that nothing was copied.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Issue.AddEdit.AutoFill.Field
{
    public abstract class BaseIssueAutoFillFieldViewModel : ActivableBaseViewModel
    {
        private readonly IIssueFieldTemplate _issueFieldTemplate;
        private readonly IIssueFieldAutoFillBehavior _issueFieldAutoFillBehavior;
        private readonly bool _isEditable;

        public BaseIssueAutoFillFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueFieldTemplate issueFieldTemplate,
            IIssueFieldAutoFillBehavior issueFieldAutoFillBehavior,
            bool isEditable
        )
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Both collaborators are checked before being stored, because every property below
            // reads through them.
            issueFieldTemplate.AssertNotNull(nameof(issueFieldTemplate));
            issueFieldAutoFillBehavior.AssertNotNull(nameof(issueFieldAutoFillBehavior));

            _issueFieldTemplate = issueFieldTemplate;
            _issueFieldAutoFillBehavior = issueFieldAutoFillBehavior;
            _isEditable = isEditable;
        }

        /// <summary>
        /// The label comes from the template's Property text.
        /// </summary>
        public string FieldLabel => _issueFieldTemplate.Property;
        public bool IsMandatory => _issueFieldTemplate.IsMandatory;

        public bool IsEditable => _isEditable;
        /// <summary>
        /// This is read through FieldBox on every access, so the template must carry one. The
        /// editor sorts shown fields ascending by this value.
        /// </summary>
        public int Sort => _issueFieldTemplate.FieldBox.Sort;
        public IIssueFieldAutoFillBehavior Behavior => _issueFieldAutoFillBehavior;

        /// <summary>
        /// This is internal so the editor can pair each auto-fill field with the edit field that
        /// shares its template Id.
        /// </summary>
        internal IIssueFieldTemplate IssueFieldTemplate => _issueFieldTemplate;

        /// <summary>
        /// Returns true only when a value was actually copied. The editor adds the matching edit
        /// field to its result only in that case.
        /// </summary>
        internal abstract Task<bool> TrySetCopiedValueAsync();
    }

    public abstract class BaseIssueAutoFillFieldViewModel<TValue> : BaseIssueAutoFillFieldViewModel
    {
        public BaseIssueAutoFillFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueFieldTemplate issueFieldTemplate,
            IIssueFieldAutoFillBehavior issueFillAutoFieldBehavior,
            bool isEditable
        )
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueFieldTemplate, issueFillAutoFieldBehavior, isEditable)
        {
        }

        /// <summary>
        /// The Fody [Reactive] weaving raises property-change notifications on set. The internal
        /// setter keeps assignment inside this assembly.
        /// </summary>
        [Reactive] public TValue Value { get; internal set; }

        internal override Task<bool> TrySetCopiedValueAsync()
        {
            // A behavior that does not implement the copiable interface yields a completed false
            // task, so nothing is awaited and the field counts as not copied.
            if (Behavior is ICopiableIssueFieldAutoFillBehavior copiableBehavior)
            {
                return copiableBehavior.TrySetCopiedValueAsync();
            }
            return Task.FromResult(false);
        }
    }

    /// <summary>
    /// The constructor accepts only a non-copiable behavior, so a read-only field can never be
    /// paired with copying logic.
    /// </summary>
    public abstract class BaseIssueAutoFillReadOnlyFieldViewModel<TValue> : BaseIssueAutoFillFieldViewModel
    {
        private readonly TValue _value;

        public BaseIssueAutoFillReadOnlyFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueFieldTemplate issueFieldTemplate,
            INotCopiableIssueFieldAutoFillBehavior autoFillBehavior,
            bool isEditable,
            TValue value
        )
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueFieldTemplate, autoFillBehavior, isEditable)
        {
            _value = value;
        }

        /// <summary>
        /// The value is fixed at construction and raises no change notifications.
        /// </summary>
        public TValue Value => _value;

        internal override Task<bool> TrySetCopiedValueAsync()
        {
            // Always false, so save never lists a read-only field as auto-filled.
            return Task.FromResult(false);
        }
    }
}
