/*
 * Formats a user and team pair into one display string.
 */
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Presentation.Contract.Formatter.CreatedBy
{
    public interface ICreatedByFormatter
    {
        string Format(IUser user, ITeam team);
    }
}
