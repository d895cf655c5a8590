/*
 * Synchronizable issue comment with text, mentioned users, and the comment it replies to, so
 * replies can chain.
 */
using System.Collections.Generic;
using Business.Contract.Model.User;

namespace Business.Contract.Model.Issue
{
    public interface IIssueComment : IEntity, ISynchronizable, ICreatedByUserEntity, ICreatedByTeamEntity
        #region Setup
    {
        IIssueComment RepliedComment { get; }
        string Value { get; }

        IReadOnlyList<IUser> MentionedUsers { get; }
        #endregion
    }
}
