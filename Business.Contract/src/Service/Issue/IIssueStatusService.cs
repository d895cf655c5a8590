using Business.Contract.Model.Category;
using Business.Contract.Model.Project;

using Model = Business.Contract.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    ///     Service enabling interaction with issue statuses.
    /// </summary>
    public interface IIssueStatusService
    {
        /// <summary>
        ///     Asynchronously retrieves the issue statuses usable in a project.
        /// </summary>
        Task<IEnumerable<Model.Issue.Status.IIssueStatus>> GetUsableIssueStatusesInProjectAsync();

        /// <summary>
        ///     Asynchronously retrieves the issue statuses usable in a subcategory.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        ///     If <paramref name="subcategory" /> is <c>null</c>.
        /// </exception>
        Task<IEnumerable<Model.Issue.Status.IIssueStatus>> GetUsableIssueStatusesInProjectAsync(ISubcategory subcategory);

        /// <summary>
        ///     Observe issue status histories.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="issue" /> is null.</exception>
        IObservable<IEnumerable<Model.Issue.Status.IIssueStatusHistory>> ObserveIssueStatusHistories(
            Model.Issue.IIssue issue);

        /// <summary>
        ///     Observe latest issue status history.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="issue" /> is null.</exception>
        IObservable<Model.Issue.Status.IIssueStatusHistory> ObserveLatestIssueStatusHistory(
            Model.Issue.IIssue issue);

        /// <summary>
        ///     Asynchronously retrieves the issue statuses for a issue template.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="issueTemplate" /> is null.</exception>
        Task<IEnumerable<Model.Issue.Status.IIssueStatus>> GetIssueStatusesAsync(Model.Issue.IIssueTemplate issueTemplate);

        /// <summary>
        ///     Asynchronously create and add a new issue status history.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="issue" /> is null.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="historyInfo" /> is null.</exception>
        Task<Model.Issue.Status.IIssueStatusHistory> AddIssueStatusHistoryAsync(Model.Issue.IIssue issue, IssueStatusHistoryInfo historyInfo);
    }
}
