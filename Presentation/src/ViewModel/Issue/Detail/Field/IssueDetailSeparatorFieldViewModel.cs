/*
 * Detail-view separator built on the icon field base, with no content of its own. Its constructor
 * sets HasValue to true, so the separator counts as having a value whatever its template holds.
 */
using Business.Contract.Model.Issue.Field;
using Common.Contract.Logger;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Common.Contract;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.Issue.Detail.Field
{
    public class IssueDetailSeparatorFieldViewModel : BaseIconIssueDetailFieldViewModel<IIssueDisplayFieldTemplate>
    {
        public IssueDetailSeparatorFieldViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueContext issueContext,
            IIssueDisplayFieldTemplate issueDisplayFieldTemplate,
            IFontBasedIconFactory fontBasedIconFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueContext, issueDisplayFieldTemplate, fontBasedIconFactory)
        {
            // Nothing resets this later, since the class defines no update method.
            HasValue = true;
        }
    }
}
