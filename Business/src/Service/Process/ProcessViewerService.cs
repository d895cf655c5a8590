/*
 * Reads and extends who may view a process. There is no stored viewer record. The virtual
 * converter builds each IProcessViewer from the RealmProcess itself, while the access grants are
 * kept as team and user participant records linked to that process. Both methods do their Realm
 * work through ExecuteInRealmThreadAsync and then await ResolveAsync on the converted viewer.
 * UpdateViewerAsync adds one participant record for each team in TeamsToAdd and for each user in
 * UsersToAdd.
 */
using Business.Contract.Service.Process;
using System;
using System.Threading.Tasks;
using System.Linq;
using Business.Contract.Manager;
using Business.Provider;
using Business.Service.ErrorTracking;
using Business.Model.Converter.VirtualEntityConverter;
using Common.Caching;
using Data.RealmDatabase.Model.Process;
using Realms;
using Business.Extension;
using Business.Helper;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Common.Extension;
using Realms.Sync;
using Common.Helper;
using Data.RealmDatabase.Model.Project;
using Core.Sync;
using Business.Contract.Model.Process;
using Business.Contract.Service.Viewer;
using EntitySynchronizer.Contract.Entity;

namespace Business.Service.Process
{
    class ProcessViewerService :
        AbstractProjectContextedService,
        IProcessViewerService,
        IViewerService<IProcess, IProcessViewer>
    {
        /// <summary>
        /// Unlike entity converters, it takes no ConversionContext.
        /// </summary>
        private readonly IVirtualEntityConverter<RealmProcess, IProcessViewer> _processViewerVirtualEntityConverter;

        public ProcessViewerService(
            IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
            IVirtualEntityConverter<RealmProcess, IProcessViewer> processViewerVirtualEntityConverter) : base(
                businessContextManager,
                currentProjectContextProvider,
                nonCriticalServiceErrorTrackingService)
        {
            processViewerVirtualEntityConverter.AssertNotNull(nameof(processViewerVirtualEntityConverter));

            _processViewerVirtualEntityConverter = processViewerVirtualEntityConverter;
        }

        public async Task<IProcessViewer> GetCurrentViewerAsync(IProcess entity)
        {
            // The inner await yields the converted viewer from the Realm thread, and the outer
            // await resolves it.
            return await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {

                RealmProcess processToView = realm.Get<RealmProcess>(entity.Id);

                return _processViewerVirtualEntityConverter.Convert(processToView);
            })).ResolveAsync();
        }

        public async Task<IProcessViewer> UpdateViewerAsync(IProcess entity, ViewerUpdateInfo updateInfo)
        {
            return await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {

                RealmProcess realmProcess = realm.Get<RealmProcess>(entity.Id);

                // Every participant created in one call shares this single timestamp.
                DateTimeOffset createdDate = DateTimeOffset.Now;

                // The creator user and team are looked up once, outside the write, and reused for
                // every new participant.
                RealmUser createdByUser = realm.Get<RealmUser>(this.CurrentUser.Id);
                RealmTeam createdByTeam = realm.Get<RealmTeam>(this.CurrentTeam.Id);

                // All additions commit together in one transaction.
                realm.Write(() =>
                {
                    // A null list counts as empty, so a call with no teams and no users writes
                    // nothing and still returns the converted viewer.
                    foreach (var teamToAdd in updateInfo.TeamsToAdd ?? Enumerable.Empty<Contract.Model.Team.ITeam>())
                    {
                        RealmTeam realmTeam = realm.Get<RealmTeam>(teamToAdd.Id);

                        // The Id comes from IdHelper rather than an injected generator. A null
                        // SyncedDate together with NeedSync marks the record as created locally
                        // and not yet synced.
                        RealmProcessTeamParticipant realmProcessTeam = new RealmProcessTeamParticipant()
                        {
                            Id = IdHelper.GetNewId(),
                            CreatedDate = createdDate,

                            ProcessId = realmProcess.Id,
                            Process = realmProcess,

                            TeamId = realmTeam.Id,
                            Team = realmTeam,

                            SyncedDate = null,

                            CreatedByUserId = createdByUser.Id,
                            CreatedByUser = createdByUser,

                            CreatedByTeamId = createdByTeam.Id,
                            CreatedByTeam = createdByTeam,

                            NeedSync = true,
                        };

                        // With update false, each participant is inserted as a new record. Adding
                        // a team that already participates creates a second record.
                        realm.Add(realmProcessTeam, false);
                    }

                    foreach (var userToAdd in updateInfo.UsersToAdd ?? Enumerable.Empty<Contract.Model.User.IUser>())
                    {
                        // Users are resolved by Id in the same way as the teams above.
                        RealmUser realmUser = realm.Get<RealmUser>(userToAdd.Id);

                        RealmProcessUserParticipant realmProcessUser = new RealmProcessUserParticipant()
                        {
                            Id = IdHelper.GetNewId(),
                            CreatedDate = createdDate,

                            ProcessId = realmProcess.Id,
                            Process = realmProcess,

                            UserId = realmUser.Id,
                            User = realmUser,

                            SyncedDate = null,

                            CreatedByUserId = createdByUser.Id,
                            CreatedByUser = createdByUser,

                            CreatedByTeamId = createdByTeam.Id,
                            CreatedByTeam = createdByTeam,

                            NeedSync = true,
                        };

                        realm.Add(realmProcessUser, false);
                    }
                });

                // Conversion runs after the write commits, so it reads the process in its updated
                // state.
                return _processViewerVirtualEntityConverter.Convert(realmProcess);
            })).ResolveAsync();
        }
    }
}
