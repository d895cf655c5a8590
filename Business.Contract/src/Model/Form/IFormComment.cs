/*
 * Synchronizable form comment with text, mentioned users, and the comment it replies to, so
 * replies can chain.
 */
using System.Collections.Generic;
using Business.Contract.Model.User;

namespace Business.Contract.Model.Form
{
    public interface IFormComment : IEntity, ISynchronizable, ICreatedByUserEntity, ICreatedByTeamEntity
        #region Setup
    {
        IFormComment ReplyToComment { get; }
        string Value { get; }

        IReadOnlyList<IUser> MentionedUsers { get; }
        #endregion
    }
}
