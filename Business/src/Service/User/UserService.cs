/*
 * Reads users, their teams and a user's default team from the project's Realm database, and keeps
 * the last logged-in user in the application context. Most reads query and convert inside
 * ExecuteInRealmThreadAsync with one ConversionContext and resolve the results after the callback.
 * GetAllUsersWithTeamAsync instead converts and resolves inside the callback, pairing each user
 * with its teams in a UserAggregate. MarkUserAsLastLoggedInUserAsync stores the user as both the
 * business context's current user and the application context's last logged-in user.
 * UpdateUserAsync accepts only that stored user, writes the locale to Realm when a project is
 * current, then replaces the stored user and notifies the update listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Context.Application;
using Business.Contract.Manager;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.User;
using Business.Model;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Common.Extension;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Query;
using EntitySynchronizer.Contract.Listener;
using IUser = Business.Contract.Model.User.IUser;

namespace Business.Service.User
{
    class UserService : AbstractProjectContextedService, IUserService
    {
        #region Fields
        readonly IBusinessContextManager _businessContextManager;
        readonly IApplicationContextProvider _applicationContextProvider;
        readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;
        readonly IEntityUpdatedListener<IUser> _userEntityUpdatedListener;
        #endregion Fields

        #region Constructors
        public UserService(IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
            IApplicationContextProvider applicationContextProvider,
            IEntityConverter<RealmUser, IUser> userEntityConverter,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter,
            IEntityUpdatedListener<IUser> userEntityUpdatedListener)
            : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            applicationContextProvider.AssertNotNull(nameof(applicationContextProvider));
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));
            userEntityUpdatedListener.AssertNotNull(nameof(userEntityUpdatedListener));
            _businessContextManager = businessContextManager;
            _applicationContextProvider = applicationContextProvider;
            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
            _userEntityUpdatedListener = userEntityUpdatedListener;
        }
        #endregion Constructors

        #region Public Methods
        public async Task<IEnumerable<IUser>> GetAllUsersAsync()
        {
            return await Task.WhenAll((await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                var realmUsers = realm.All<RealmUser>().Where(t => t.Current).ToList();
                using (var context = ConversionContext.CreateNew())
                {
                    return realmUsers.Select(d => _userEntityConverter.Convert(d, context)).ToList();
                }
            })).Select(u => u.ResolveAsync()));
        }

        /// <summary>
        /// Not async: the task from the Realm call is returned directly, and all conversion and
        /// resolution happen inside the callback.
        /// </summary>
        public Task<IEnumerable<IUserAggregate>> GetAllUsersWithTeamAsync()
        {
            return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<IEnumerable<IUserAggregate>>(realm =>
            {
                var realmUsers = realm.All<RealmUser>().Where(t => t.Current).ToList();
                using (var context = ConversionContext.CreateNew())
                {
                    return realmUsers.Select(u =>
                    {
                        // One conversion context is shared by every user and team converted in
                        // this loop.
                        var user = this.ConvertAndResolveRealmEntity(u, _userEntityConverter, context);
                        // Memberships are matched by comparing the User object, not UserId as the
                        // other queries do. ToList runs the query before each membership is
                        // followed to its Team, and these teams are not filtered on Current.
                        var realmTeams = u.Realm.All<RealmTeamUser>().Where(tu => tu.User == u).ToList().Select(tu => tu.Team);
                        var teams = this.BulkConvertAndResolveRealmEntities(realmTeams, _teamEntityConverter, context);
                        return new UserAggregate(user, teams);
                    }).ToList();
                }
            });
        }

        /// <summary>
        /// Reads the stored application context only; the database is not queried.
        /// </summary>
        public Task<IUser> GetLastLoggedInUserAsync()
        {
            return Task.FromResult(_applicationContextProvider.GetApplicationContext().LastLoggedInUser);
        }

        public async Task<ITeam> GetUserDefaultTeamAsync(IUser user)
        {
            var teamObj = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                var realmUser = realm.Find<RealmUser>(user.Id);
                RealmTeam realmTeam = null;
                // The saved default team counts only while the user still has a membership in it.
                // For example, with DefaultTeamId "B" and memberships in A and B, team B is
                // returned. If DefaultTeamId is empty or the B membership is gone, the first
                // membership found, A, is returned.
                if (!string.IsNullOrEmpty(realmUser.DefaultTeamId))
                {
                    realmTeam = realm.All<RealmTeamUser>().Where(x => x.UserId == user.Id && x.TeamId == realmUser.DefaultTeamId).FirstOrDefault()?.Team;
                }
                if (realmTeam == null)
                {
                    // The fallback takes whichever membership the query yields first; with no
                    // memberships at all the method returns null.
                    realmTeam = realm.All<RealmTeamUser>().Where(x => x.UserId == user.Id).FirstOrDefault()?.Team;
                }
                if (realmTeam == null)
                {
                    return null;
                }
                using (var context = ConversionContext.CreateNew())
                {
                    return _teamEntityConverter.Convert(realmTeam, context);
                }
            });
            if (teamObj == null)
            {
                return null;
            }
            return await teamObj.ResolveAsync();
        }

        public async Task<IUser> GetUserFromIdAsync(string userId)
        {
            var userObj = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                var realmUser = realm.Find<RealmUser>(userId);
                if (realmUser == null)
                {
                    return null;
                }
                using (var context = ConversionContext.CreateNew())
                {
                    return _userEntityConverter.Convert(realmUser, context);
                }
            });
            if (userObj == null)
            {
                return null;
            }
            return await userObj.ResolveAsync();
        }

        public async Task<IEnumerable<ITeam>> GetUserTeamsAsync(IUser user)
        {
            return await Task.WhenAll((await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Only memberships whose Team is flagged Current are kept; the filter follows the
                // Team link inside the query.
                var teamUsers = new ExtendedRealmQuery<RealmTeamUser>(realm).Where(d => d.UserId == user.Id && d.Team.Current == true).ToList();
                using (var context = ConversionContext.CreateNew())
                {
                    return teamUsers.Select(d => _teamEntityConverter.Convert(d.Team, context)).ToList();
                }
            })).Select(u => u.ResolveAsync()));
        }

        /// <summary>
        /// Both the business context and the application context get the same user, and the task
        /// returns the value just stored.
        /// </summary>
        public Task<IUser> MarkUserAsLastLoggedInUserAsync(IUser user)
        {
            _businessContextManager.CurrentUser = user;
            var applicationContext = _applicationContextProvider.GetApplicationContext();
            applicationContext.LastLoggedInUser = user;
            return Task.FromResult(applicationContext.LastLoggedInUser);
        }

        public Task SetUserDefaultTeamAsync(IUser user, ITeam defaultTeam)
        {
            // The arguments are checked before the Realm call, so a null user or team fails before
            // any write starts.
            user.AssertNotNull(nameof(user));
            defaultTeam.AssertNotNull(nameof(defaultTeam));
            return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                var realmUser = realm.Find<RealmUser>(user.Id);
                var realmTeam = realm.Find<RealmTeam>(defaultTeam.Id);
                // The change to the stored user must happen inside a Realm write transaction.
                realm.Write(() =>
                {
                    realmUser.DefaultTeamId = realmTeam.Id;
                });
            });
        }

        public async Task<IUser> UpdateUserAsync(IUser user, UserUpdate update)
        {
            var lastLoggedInUser = _applicationContextProvider.GetApplicationContext().LastLoggedInUser;
            // Only the user currently stored as last logged in, as judged by IUser.Equals, may be
            // updated; any other user throws before anything changes.
            if (!user.Equals(lastLoggedInUser))
            {
                throw new Exception("The user is unknown in this context");
            }
            // A new User with the same id copies the stored user's data and takes the new locale;
            // the user object passed in is left unchanged.
            var updatedCompanyUser = new Business.Model.Entity.User.User(lastLoggedInUser.Id);
            updatedCompanyUser.UpdateFrom(lastLoggedInUser);
            updatedCompanyUser.Locale = update.Locale;
            // With no current project, only the application context is updated.
            if (CurrentProject != null)
            {
                await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                {
                    var realmUser = realm.Find<RealmUser>(user?.Id);
                    // A user missing from this project's database skips the write silently, but
                    // the application context is still updated below.
                    if (realmUser == null)
                    {
                        return;
                    }
                    realm.Write(() =>
                    {
                        // The locale is stored in Realm as its string form.
                        realmUser.Locale = update.Locale.ToString();
                    });
                });
            }
            // The stored user is replaced before the listener is told, so listeners that read the
            // application context see the new locale.
            _applicationContextProvider.GetApplicationContext().LastLoggedInUser = updatedCompanyUser;
            _userEntityUpdatedListener.EntityUpdated(updatedCompanyUser);
            return updatedCompanyUser;
        }
        #endregion Public Methods

        #region Nested Types
        /// <summary>
        /// Pairs a user, held as the aggregate's root entity and exposed as User, with the teams
        /// found for it.
        /// </summary>
        class UserAggregate : BaseAggregate<IUser>, IUserAggregate
        {
            public UserAggregate(IUser rootEntity, IEnumerable<ITeam> teams) : base(rootEntity)
            {
                Teams = teams;
            }

            public IUser User => RootEntity;

            public IEnumerable<ITeam> Teams { get; }
        }
        #endregion Nested Types
    }
}
