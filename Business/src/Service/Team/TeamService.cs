/*
 * Reads teams and team memberships from the project's Realm database and returns them as
 * business-model teams and users. Each method runs its query and conversion in a callback passed
 * to ExecuteInRealmThreadAsync, using a fresh ConversionContext that is disposed before the
 * callback returns. It then awaits ResolveAsync on each converted object outside that callback.
 * Results are built with ToList inside the callback, so every query and conversion finishes there.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Team;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Common.Extension;
using IUser = Business.Contract.Model.User.IUser;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;

namespace Business.Service.Team
{
    class TeamService : AbstractProjectContextedService, ITeamService
    {
        #region Fields
        readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;
        readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        #endregion Fields

        #region Constructors
        public TeamService(IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter,
            IEntityConverter<RealmUser, IUser> userEntityConverter)
            : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            _teamEntityConverter = teamEntityConverter;
            _userEntityConverter = userEntityConverter;
        }
        #endregion Constructors

        #region Public Methods
        public async Task<IEnumerable<ITeam>> GetAllTeamsAsync()
        {
            // Task.WhenAll returns the resolved teams in the same order as the converted list.
            return await Task.WhenAll((await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Only teams flagged Current are returned.
                var converted = realm.All<RealmTeam>().Where(t => t.Current).ToList();
                using (var context = ConversionContext.CreateNew())
                {
                    // ToList is needed before the using block ends: Select is lazy, and without it
                    // the conversions would run after the context was disposed.
                    return converted.Select(d => _teamEntityConverter.Convert(d, context)).ToList();
                }
            })).Select(u => u.ResolveAsync()));
        }

        public async Task<ITeam> GetTeamFromIdAsync(string teamId)
        {
            var teamObj = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // An unknown id gives null here, and the null check after the callback then skips
                // resolution and returns null.
                var realmTeam = realm.Find<RealmTeam>(teamId);
                if (realmTeam == null)
                {
                    return null;
                }
                else
                {
                    using (var context = ConversionContext.CreateNew())
                    {
                        return _teamEntityConverter.Convert(realmTeam, context);
                    }
                }
            });
            if (teamObj == null)
            {
                return null;
            }
            return await teamObj.ResolveAsync();
        }

        public async Task<IEnumerable<IUser>> GetUsersOfTeamAsync(ITeam team)
        {
            var users = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Memberships are matched on TeamId, and the first ToList ends the database query.
                // Following each membership to its User and dropping users not flagged Current
                // then happens in memory, so a team with three memberships, one of them a
                // non-current user, yields two users.
                var realmUsers = realm.All<RealmTeamUser>().Where(x => x.TeamId == team.Id).ToList().Select(x => x.User).Where(u => u.Current);
                using (var context = ConversionContext.CreateNew())
                {
                    return realmUsers.Select(d => _userEntityConverter.Convert(d, context)).ToList();
                }
            });
            return await Task.WhenAll(users.Select(u => u.ResolveAsync()));
        }
        #endregion Public Methods
    }
}
