using Business.Contract.Model.Form;

using Model = Business.Contract.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Form
{
    /// <summary>
    ///     Service enabling of interaction with form comments.
    /// </summary>
    public interface IFormCommentService
    {
        /// <summary>
        ///     Observe comments in the specified form.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="form" /> is <c>null</c>.</exception>
        IObservable<IEnumerable<Model.Form.IFormComment>> ObserveComments(Model.Form.IForm form);

        /// <summary>
        ///     Observe comment count in a specified form.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="form" /> is <c>null</c>.</exception>
        IObservable<int> ObserveCommentCount(Model.Form.IForm form);

        /// <summary>
        ///     Add comment in a specified form.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="form" /> is <c>null</c>.</exception>
        Task<Model.Form.IFormComment> AddCommentAsync(Model.Form.IForm form, CommentInfo commentInfo);

        /// <summary>
        ///     Update specified comment.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="comment" /> is <c>null</c>.</exception>
        Task<Model.Form.IFormComment> UpdateCommentAsync(Model.Form.IFormComment comment, CommentUpdateInfo commentUpdateInfo);

        /// <summary>
        ///     Remove specified comment.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="comment" /> is <c>null</c>.</exception>
        Task RemoveCommentAsync(Model.Form.IFormComment comment);
    }
}
