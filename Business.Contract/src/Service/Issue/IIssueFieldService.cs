using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;

using Model = Business.Contract.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    ///     Service enabling interaction with issue fields.
    /// </summary>
    public interface IIssueFieldService
    {
        /// <summary>
        ///     Asynchronously retrieves the issue field templates for a issue template.
        /// </summary>
        /// <param name="issueTemplate">Issue instance</param>
        /// <returns>Observable of all templates</returns>
        /// <exception cref="ArgumentNullException">If the <paramref name="issueTemplate" /> is null.</exception>
        /// <exception cref="Common.Database.Repository.Exceptions.RepositoryItemNotFoundException">If issue template is not found in the project.</exception>
        Task<IEnumerable<Model.Issue.Field.IIssueFieldTemplate>> GetIssueFieldTemplatesAsync(IIssueTemplate issueTemplate);

        /// <summary>
        ///     Observe all the issue field latest histories.
        ///     To prevent mass network subscriptions in a single session, throttling is enabled by default.
        /// </summary>
        /// <returns>
        ///     A <see cref="IObservable{T}" /> emitting every time a field value is updated based on
        ///     <see cref="Model.Issue.IIssue" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">If the <paramref name="issue" /> is null.</exception>
        IObservable<IReadOnlyDictionary<string, IIssueFieldHistory>> ObserveIssueFieldLatestHistoryAllTemplates(
            IIssue issue,
            TimeSpan? throttling = null);

        /// <summary>
        ///     Observe the specified issue field value.
        /// </summary>
        /// <param name="issue">Issue in which the value should be retrieved.</param>
        /// <param name="issueFieldTemplate">Issue field template for the value to retrieve.</param>
        /// <returns>
        ///     An observable that emits every time the field value is updated.
        /// </returns>
        /// <exception cref="ArgumentNullException">If <paramref name="issue" /> is null.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="issueFieldTemplate" /> is null.</exception>
        /// <exception cref="ArgumentException">If <paramref name="issueFieldTemplate" /> does not belong to this issues project.</exception>
        IObservable<IIssueFieldHistory> ObserveIssueFieldLatestHistory(
            IIssue issue,
            Model.Issue.Field.IIssueFieldTemplate issueFieldTemplate);

        /// <summary>
        ///     Asynchronously create and add a batch of new issue field value histories
        /// </summary>
        /// <param name="issue">Issue  in which the issue field values should be updated/added.</param>
        /// <param name="fieldsInfo">Field histories to add.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="issue" /> is null.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="fieldsInfo" /> is null.</exception>
        Task AddIssueFieldHistoriesAsync(IIssue issue, IEnumerable<IIssueFieldHistoryInfo> fieldsInfo);
    }
}
