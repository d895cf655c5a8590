using Business.Contract.Model.Category;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Project;

using Model = Business.Contract.Model;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    ///     Service enabling interaction with Issue.
    /// </summary>
    public interface IIssueService
    {
        /// <summary>
        ///     Asynchronously retrieves <see cref="IIssueAggregate"/> by identifier.
        /// </summary>
        Task<IIssueAggregate> GetIssueFromIdAsync(string issueId);

        /// <summary>
        ///     Asynchronously creates a new issue.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="drawing" /> is null.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="location" /> is null.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="issueInfo" /> is null.</exception>
        /// <exception cref="ArgumentValidationFailedException">If an error occurs while validating <paramref name="issueInfo" />.</exception>
        Task<Model.Issue.IIssue> AddIssueAsync(IDrawing drawing, ILocation location, IssueInfo issueInfo);

        /// <summary> Update an existing issue. </summary>
        /// <exception cref="ArgumentNullException">If issue is null.</exception>
        /// <exception cref="ArgumentNullException">If issueUpdateInfo is null.</exception>
        /// <returns> Updated issue. </returns>
        Task<Model.Issue.IIssue> UpdateIssueAsync(Model.Issue.IIssue issue, IssueUpdateInfo issueUpdateInfo);

        /// <summary>
        ///     Asynchronously removes an issue.
        /// </summary>
        Task RemoveIssueAsync(Model.Issue.IIssue issue);

        /// <summary>
        ///     Observe issues created by the current session.
        /// </summary>
        IObservable<Model.Issue.IIssue> ObserveCreatedIssues();

        /// <summary>
        ///     Asynchronously retrieves the issue profiles that can be creatable by the current
        ///     <see cref="IUserCycle" /> with their issue templates.
        /// </summary>
        Task<IEnumerable<IIssueProfileAggregate>> GetCreatableIssueProfilesAggregateAsync();

        /// <summary>
        ///     Asynchronously retrieves the issue profiles that can be creatable by the current <see cref="IUserCycle" />
        ///     with their issue templates.
        /// </summary>
        /// <exception cref="ArgumentNullException">If the <paramref name="subcategory" /> is <c>null</c>.</exception>
        Task<IEnumerable<IIssueProfileAggregate>> GetCreatableIssueProfilesAggregateAsync(ISubcategory subcategory);

        /// <summary>
        ///     Asynchronously retrieves all accessible <see cref="IIssueTemplate"/> in a <see cref="IProject"/>.
        /// </summary>
        Task<IEnumerable<IIssueTemplateInfoAggregate>> GetAllIssueTemplateInfoAsync();

        /// <summary>
        ///     Asynchronously retrieves all accessible <see cref="IIssueTemplate"/> in a <see cref="IProject"/>.
        ///     Templates that are no longer used by any <see cref="IIssueTemplate"/> is excluded.
        /// </summary>
        Task<IEnumerable<IIssueTemplateInfoAggregate>> GetAllCurrentIssueTemplateInfoAsync();

        /// <summary>
        ///     Asynchronously retrieves the issue display field templates for a issue template.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        ///     If the <paramref name="issueTemplate"/> is <c>null</c>.
        /// </exception>
        Task<IEnumerable<Model.Issue.Field.IIssueDisplayFieldTemplate>> GetIssueDisplayFieldTemplatesAsync(
            IIssueTemplate issueTemplate);

        /// <summary>
        ///     Asynchronously retrieves the issue template for a issue profile.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        ///     If the <paramref name="issueProfile"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="Common.Database.Repository.Exceptions.RepositoryItemNotFoundException">
        ///     If <paramref name="issueProfile"/> is not found in the project.
        /// </exception>
        Task<IIssueTemplate> GetTemplateForProfileAsync(IIssueProfile issueProfile);
    }
}
