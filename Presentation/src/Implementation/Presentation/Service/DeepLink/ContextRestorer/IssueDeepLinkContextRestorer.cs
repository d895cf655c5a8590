/*
 * Restores an issue deep link by fetching the issue through IIssueService and opening its detail
 * view as a modal screen. It follows the same steps as the form restorer: validate the id, look
 * the entity up, fail on a miss, then present a view model built from the issue's context.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Service.DeepLink.Context;
using Presentation.Extension.Entity.Issue;
using Presentation.ViewModel.Issue.Detail;
using ApplicationService.Contract.Navigation;

namespace Presentation.Implementation.Presentation.Service.DeepLink.ContextRestorer
{
    public class IssueDeepLinkContextRestorer : BaseDeepLinkContextRestorer<IIssueDeepLinkContext>
    {
        private readonly IIssueService _issueService;
        private readonly Func<IIssueContext, IssueDetailViewModel> _issueDetailViewModelFactory;

        public IssueDeepLinkContextRestorer(
            ILogger logger,
            INavigationService navigationService,
            IIssueService issueService,
            Func<IIssueContext, IssueDetailViewModel> issueDetailViewModelFactory)
            : base(logger, navigationService)
        {
            issueService.AssertNotNull(nameof(issueService));
            issueDetailViewModelFactory.AssertNotNull(nameof(issueDetailViewModelFactory));

            _issueService = issueService;
            _issueDetailViewModelFactory = issueDetailViewModelFactory;
        }

        public override async Task RestoreContextAsync(IIssueDeepLinkContext deepLinkContext)
        {
            // A null or empty issue id stops the restore before the service is called.
            if (string.IsNullOrEmpty(deepLinkContext.IssueId))
            {
                throw new Exception("Issue Id should be set");
            }
            IIssueAggregate issue = await _issueService.GetIssueFromIdAsync(deepLinkContext.IssueId);
            if (issue == null)
            {
                throw new Exception($"Issue not found [Id: {deepLinkContext.IssueId}]");
            }

            // The view model is built from issue.ToIssueContext() only if and when
            // PresentModalAsync invokes this callback, and only after the issue has been confirmed
            // non-null.
            await NavigationService.PresentModalAsync(() =>
            {
                return _issueDetailViewModelFactory(issue.ToIssueContext());
            }, true);
        }
    }
}
