/*
 * Gives icon-bearing issue detail fields an Icon that is built once, at construction, from the
 * template's icon code through the font-based icon factory. A null or empty code leaves Icon null.
 * The template itself goes to the base field view model, which stores it and answers Sort from it.
 */
using ReactiveUI.Fody.Helpers;
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;

namespace Presentation.ViewModel.Issue.Detail.Field
{
    public abstract class BaseIconIssueDetailFieldViewModel<TIssueDisplayFieldTemplate> : BaseIssueDetailFieldViewModel<IIssueDisplayFieldTemplate>
    {
        private readonly IFontBasedIconFactory _fontBasedIconFactory;

        /// <summary>
        /// Raises change notifications through ReactiveUI.Fody, so a view bound to Icon refreshes
        /// whenever a subclass replaces it.
        /// </summary>
        [Reactive]
        public IFontBasedIcon Icon { get; protected set; }

        protected BaseIconIssueDetailFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueContext issueContext,
            IIssueDisplayFieldTemplate issueDisplayFieldTemplate,
            IFontBasedIconFactory fontBasedIconFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueContext, issueDisplayFieldTemplate)
        {
            fontBasedIconFactory.AssertNotNull(nameof(fontBasedIconFactory));

            _fontBasedIconFactory = fontBasedIconFactory;

            // The base constructor has already asserted that the template is not null, so reading
            // Icon here cannot dereference a null template. A null or empty code skips the
            // factory, so FromCode only ever receives a non-empty code.
            if (string.IsNullOrEmpty(issueDisplayFieldTemplate.Icon))
            {
                Icon = null;
            }
            else
            {
                Icon = _fontBasedIconFactory.FromCode(issueDisplayFieldTemplate.Icon);
            }
        }
    }
}
