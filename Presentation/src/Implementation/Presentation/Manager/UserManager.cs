/*
 * Tracks the logged-in user, that user's teams and the selected team, keeping each in step with
 * the business context manager. LoggedInUser is synced both ways: changes in the context flow in,
 * and local assignments flow back out. Each change of user or current project clears the team list
 * and the selected team and, when both are set, loads the teams and the default team on a
 * background task. A version counter, read and changed under a lock, lets only the newest load
 * publish its results. The list and the team selection are both applied on the main thread
 * scheduler.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Project;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.User;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Manager;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.Implementation.Presentation.Manager
{
    public class UserManager : DisposableReactiveObject, IUserManager
    {
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IErrorTracker _errorTracker;

        private readonly IBusinessContextManager _businessContextManager;
        private readonly IUserService _userService;

        /// <summary>
        /// A read-only view that the DynamicData pipeline fills on the main thread. Callers never
        /// get the SourceList behind it.
        /// </summary>
        private readonly ReadOnlyObservableCollection<ITeam> _userTeams;

        private readonly object _teamLoadLock = new object();
        /// <summary>
        /// Incremented on each user or project change, and each load keeps the number it started
        /// with. For example, a load for user A starts at 1. Switching to B makes it 2, so A's
        /// results, still carrying 1, are dropped.
        /// </summary>
        private int _teamLoadVersion;

        [Reactive]
        public IUser LoggedInUser { get; set; }

        public ReadOnlyObservableCollection<ITeam> UsersTeams => _userTeams;

        [Reactive]
        public ITeam SelectedTeam { get; private set; }

        public UserManager(ISchedulerProvider schedulerProvider, IErrorTracker errorTracker, IBusinessContextManager businessContextManager, IUserService userService)
        {
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            errorTracker.AssertNotNull(nameof(errorTracker));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            userService.AssertNotNull(nameof(userService));

            _schedulerProvider = schedulerProvider;
            _errorTracker = errorTracker;
            _businessContextManager = businessContextManager;
            _userService = userService;

            _businessContextManager
                .WhenAnyValue(m => m.CurrentUser)
                .BindTo(this, t => t.LoggedInUser)
                .DisposeWith(Disposables);

            // The first emission writes the user just taken from the context back into it. Later
            // local assignments reach the context the same way.
            this.WhenAnyValue(t => t.LoggedInUser)
                .Subscribe(user =>
                {
                    _businessContextManager.CurrentUser = user;
                })
                .DisposeWith(Disposables);

            var userTeamSourceList = new SourceList<ITeam>();
            userTeamSourceList
                .Connect()
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Bind(out _userTeams)
                .Subscribe()
                .DisposeWith(Disposables);

            // The path through _businessContextManager makes this also emit when the context's
            // CurrentProject changes. It emits the current pair once at subscription.
            this.WhenAnyValue(t => t.LoggedInUser, t => t._businessContextManager.CurrentProject)
                .Subscribe(x =>
                {
                    var (user, project) = x;
                    int version;
                    // Bumping the version and clearing the list together under the lock means a
                    // load can't pass its version check and add teams between these two steps.
                    lock (_teamLoadLock)
                    {
                        version = ++_teamLoadVersion;
                        userTeamSourceList.Clear();
                    }
                    // The selection is reset before the early return, so with no user or no
                    // project the selected team becomes null.
                    UpdateCurrentTeam(null);
                    if (user == null || project == null)
                    {
                        return;
                    }

                    // Requests started for an earlier user or project are not cancelled. Only the
                    // latest request sets the list and the team.
                    Task.Run(async () =>
                    {
                        try
                        {
                            // If this or the default team call throws, the error is reported, and
                            // the list and selection stay as the last successful step left them.
                            var teams = await _userService.GetUserTeamsAsync(user);
                            lock (_teamLoadLock)
                            {
                                if (version != _teamLoadVersion)
                                {
                                    return;
                                }
                                userTeamSourceList.Edit(l =>
                                {
                                    l.Clear();
                                    l.AddRange(teams);
                                });
                            }
                            var team = await _userService.GetUserDefaultTeamAsync(user);
                            // Checked again because the user or project may have changed while the
                            // default team was being fetched.
                            lock (_teamLoadLock)
                            {
                                if (version != _teamLoadVersion)
                                {
                                    return;
                                }
                                // This only queues the update on the main thread, so the lock
                                // orders the queuing, not the moment the team is set.
                                UpdateCurrentTeam(team);
                            }
                        }
                        catch (Exception e)
                        {
                            _errorTracker.NotifyAndTrackError(e);
                        }
                    });
                }).DisposeWith(Disposables);
        }

        /// <summary>
        /// The selection changes only after the service call succeeds, and a failure leaves it
        /// unchanged. The load version is not touched, so a load still running may later set its
        /// fetched default team.
        /// </summary>
        public async Task SetCurrentUserTeamAsync(ITeam team)
        {
            await _userService.SetUserDefaultTeamAsync(LoggedInUser, team);
            UpdateCurrentTeam(team);
        }

        /// <summary>
        /// The assignment runs later on the main thread scheduler, not within this call.
        /// SelectedTeam and the context's CurrentTeam are always set together.
        /// </summary>
        private void UpdateCurrentTeam(ITeam team)
        {
            Observable.Return(team)
                .ObserveOn(_schedulerProvider.MainThreadScheduler)
                .Subscribe(t =>
                {
                    SelectedTeam = t;
                    _businessContextManager.CurrentTeam = t;
                });
        }
    }
}
