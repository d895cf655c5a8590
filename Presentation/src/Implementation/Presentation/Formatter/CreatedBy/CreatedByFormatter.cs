/*
 * Formats who created something as a team and a user joined by a middle dot. A generic subclass
 * picks whichever parts an entity exposes.
 */
using Business.Contract.Model;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Presentation.Contract.Formatter;
using Presentation.Contract.Formatter.CreatedBy;

namespace Presentation.Implementation.Presentation.Formatter.CreatedBy
{
    public class CreatedByFormatter : ICreatedByFormatter
    {
        /// <summary>
        /// string.Format turns a null team or user into empty text, so a missing team gives " ·
        /// &lt;user&gt;" rather than null.
        /// </summary>
        public string? Format(IUser? user, ITeam? team) =>
            string.Format("{0} · {1}", FormatTeam(team), FormatUser(user));

        protected string? FormatUser(IUser? user) => user == null ? null : user.DisplayName;
        protected string? FormatTeam(ITeam? team) => team == null ? null : team.Name;
    }

    public class CreatedByFormatter<TEntity> : CreatedByFormatter, ICreatedByFormatter<TEntity>
    {
        public string? Format(TEntity entity)
        {
            // The combined text needs both interfaces. An entity that has both still gets the dot
            // even when one side is null.
            if (entity is ICreatedByUserEntity entityWithUser && entity is ICreatedByTeamEntity entityWithTeam)
            {
                return Format(entityWithUser.CreatedByUser, entityWithTeam.CreatedByTeam);
            }

            // An entity with only one side gets that side alone: the user if it is non-null,
            // otherwise the team, which may itself be null.
            return ((entity as ICreatedByUserEntity)?.CreatedByUser != null)
                ? FormatUser((entity as ICreatedByUserEntity)?.CreatedByUser)
                : FormatTeam((entity as ICreatedByTeamEntity)?.CreatedByTeam);
        }
    }
}
