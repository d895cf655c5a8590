/*
 * Turns a realm process into a process viewer entity whose Teams and Users come from converting
 * each team and user participant. All participant conversions in one call share a new conversion
 * context. The viewer's lists are set immediately from the unresolved entities. Resolution is left
 * to a factory passed to the base helper, so the returned object resolves to the viewer only after
 * every team and user has resolved, and carries any failure from them.
 */
using Business.Contract.Model.Process;
using Business.Model.Entity.Process;
using Common.Extension;
using Data.RealmDatabase.Model.Process;
using System.Linq;
using System.Threading.Tasks;

namespace Business.Model.Converter.VirtualEntityConverter.Process
{
    internal class ProcessViewerVirtualEntityConverter : AbstractVirtualEntityConverter<RealmProcess, IProcessViewer>
    {
        private readonly Model.EntityConverter.IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, Contract.Model.User.IUser> _userEntityConverter;
        private readonly Model.EntityConverter.IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, Contract.Model.Team.ITeam> _teamEntityConverter;

        public ProcessViewerVirtualEntityConverter(
            Model.EntityConverter.IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, Contract.Model.User.IUser> userEntityConverter,
            Model.EntityConverter.IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, Contract.Model.Team.ITeam> teamEntityConverter
            )
        {
            // Assert Arguments.
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        public override IUnresolvedVirtualEntity<IProcessViewer> Convert(RealmProcess data)
        {
            // Assert Arguments.
            data.AssertNotNull(nameof(data));

            // Create entity.
            var entity = Create(data);

            // Both participant lists are copied once up front; zero participants leads to empty
            // lists on the viewer and an immediately completed resolving task.
            var teamParticipants = data.TeamParticipants.ToList();
            var userParticipants = data.UserParticipants.ToList();

            using (var conversionContext = Model.EntityConverter.ConversionContext.CreateNew())
            {
                // Convert all teams and users.
                var unresolvedTeams = teamParticipants
                    .Select(t => _teamEntityConverter.Convert(t.Team, conversionContext))
                    .ToList();
                // A participant's User is passed to the converter as stored, and the same applies
                // to each Team above.
                var unresolvedUsers = userParticipants
                    .Select(t => _userEntityConverter.Convert(t.User, conversionContext))
                    .ToList();

                entity.Teams = unresolvedTeams.Select(u => u.Entity).ToList();
                entity.Users = unresolvedUsers.Select(u => u.Entity).ToList();
                // For 1 team and 4 users the factory awaits 5 ResolveAsync tasks, so the returned
                // entity resolves only when all of them have finished.
                return ToUnresolvedVirtualEntity(entity, () => Task.WhenAll(unresolvedTeams.Select(u => u.ResolveAsync()).Concat<Task>(unresolvedUsers.Select(u => u.ResolveAsync()))));
            }
        }

        /// <summary>
        /// Creates the viewer with default values only; the participant lists are set by Convert.
        /// </summary>
        private ProcessViewer Create(RealmProcess data)
        {
            return new ProcessViewer();
        }
    }
}
