/*
 * Defines the two-layer base for issue detail field view models. The non-generic layer lets fields
 * of any template type be held and ordered together through Sort and HasValue. The generic layer
 * stores the display field template and takes Sort from it. Both layers pass the issue context on
 * to the contextual activable base, and subclasses set HasValue once they know whether the field
 * has content.
 */
using ReactiveUI.Fody.Helpers;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.Issue.Detail.Field
{
    public abstract class BaseIssueDetailFieldViewModel : ContextualActivableBaseViewModel<IIssueContext>
    {
        /// <summary>
        /// Abstract so a mixed list of field view models can be ordered without knowing their
        /// template types; the generic subclass answers it from the template.
        /// </summary>
        public abstract int Sort { get; }

        /// <summary>
        /// Stays false until a subclass sets it.
        /// </summary>
        [Reactive]
        public bool HasValue { get; protected set; }

        protected BaseIssueDetailFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueContext issueContext)
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueContext)
        {
        }
    }

    /// <summary>
    /// The class and interface constraints guarantee that the template is a reference that can be
    /// null-checked and that it exposes Sort.
    /// </summary>
    public abstract class BaseIssueDetailFieldViewModel<TIssueDisplayFieldTemplate> : BaseIssueDetailFieldViewModel
        where TIssueDisplayFieldTemplate : class, IIssueDisplayFieldTemplate
    {
        private readonly TIssueDisplayFieldTemplate _issueDisplayFieldTemplate;

        /// <summary>
        /// Gives subclasses and same-assembly code the template that both Sort and field evaluation
        /// read from.
        /// </summary>
        internal TIssueDisplayFieldTemplate IssueDisplayFieldTemplate => _issueDisplayFieldTemplate;

        public override int Sort => _issueDisplayFieldTemplate.Sort;

        protected BaseIssueDetailFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueContext issueContext,
            TIssueDisplayFieldTemplate issueDisplayFieldTemplate)
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueContext)
        {
            // Rejects a null template up front, because Sort dereferences it on every access.
            issueDisplayFieldTemplate.AssertNotNull(nameof(issueDisplayFieldTemplate));

            _issueDisplayFieldTemplate = issueDisplayFieldTemplate;
        }
    }
}
