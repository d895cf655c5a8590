using Business.Contract.Model.Issue;

using Model = Business.Contract.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    ///     Service enabling of interaction with Issue comments.
    /// </summary>
    public interface IIssueCommentService
    {
        /// <summary>
        ///     Observe comments in the specified issue.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="issue" /> is <c>null</c>.</exception>
        IObservable<IEnumerable<Model.Issue.IIssueComment>> ObserveComments(Model.Issue.IIssue issue);

        /// <summary>
        ///     Observe comment count in a specified issue.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="issue" /> is <c>null</c>.</exception>
        IObservable<int> ObserveCommentCount(Model.Issue.IIssue issue);

        /// <summary>
        ///     Add comment in a specified issue.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="issue" /> is <c>null</c>.</exception>
        Task<Model.Issue.IIssueComment> AddCommentAsync(Model.Issue.IIssue issue, CommentInfo commentInfo);

        /// <summary>
        ///     Update specified comment.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="comment" /> is <c>null</c>.</exception>
        Task<Model.Issue.IIssueComment> UpdateCommentAsync(Model.Issue.IIssueComment comment, CommentUpdateInfo commentUpdateInfo);

        /// <summary>
        ///     Remove specified comment.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="comment" /> is <c>null</c>.</exception>
        Task RemoveCommentAsync(Model.Issue.IIssueComment comment);
    }
}
