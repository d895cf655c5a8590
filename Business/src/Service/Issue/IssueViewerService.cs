/*
 * Reads and extends the viewer information of an issue, which is kept as team and user participant
 * records in the current project's Realm database. Both methods load the issue on the Realm thread
 * and turn it into an unresolved viewer through the virtual entity converter. They then await its
 * resolution outside that delegate. Updating first adds one participant record for each team and
 * each user in the update info, in one write transaction. The conversion runs only after that
 * transaction has ended.
 */
using Business.Contract.Manager;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Team;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Viewer;
using Business.Provider;
using Business.Model.Converter.VirtualEntityConverter;
using Business.Service.ErrorTracking;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using System;
using System.Linq;
using System.Threading.Tasks;
using Business.Helper;
using EntitySynchronizer.Contract.Entity;
using Business.Extension;

namespace Business.Service.Issue
{
    /// <summary>
    /// Service allowing to manage viewers of an issue.
    /// </summary>
    internal class IssueViewerService : AbstractProjectContextedService, IIssueViewerService
    {
        /// <summary>
        /// The <see cref="VirtualEntityConverter"/> of the 'issue viewer service'
        /// </summary>
        private readonly IVirtualEntityConverter<RealmIssue, IIssueViewer> _issueViewerVirtualEntityConverter;

        /// <summary>
        /// Constructor.
        /// </summary>
        public IssueViewerService(IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
            IVirtualEntityConverter<RealmIssue, IIssueViewer> issueViewerVirtualEntityConverter) : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            issueViewerVirtualEntityConverter.AssertNotNull(nameof(issueViewerVirtualEntityConverter));

            _issueViewerVirtualEntityConverter = issueViewerVirtualEntityConverter;
        }

        public async Task<IIssueViewer> GetCurrentViewerAsync(IIssue entity)
        {
            // The inner await gets the unresolved viewer from the Realm delegate, and the outer
            // await waits for ResolveAsync to finish.
            return await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                var realmIssue = realm.Get<RealmIssue>(entity.Id);

                return _issueViewerVirtualEntityConverter.Convert(realmIssue);
            })).ResolveAsync();
        }

        /// <summary>
        /// Only additions are made: existing participants are neither checked nor removed, so
        /// giving the same team or user twice creates two records.
        /// </summary>
        public async Task<IIssueViewer> UpdateViewerAsync(IIssue entity, ViewerUpdateInfo updateInfo)
        {
            return await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                var realmIssue = realm.Get<RealmIssue>(entity.Id);
                // One timestamp and one creator user and team lookup are shared by every record
                // created in this call, so all of them carry the same CreatedDate and creator.
                var createdDate = DateTimeOffset.Now;
                var createdByUser = realm.Get<Data.RealmDatabase.Model.User.RealmUser>(CurrentUser.Id);
                var createdByTeam = realm.Get<Data.RealmDatabase.Model.Team.RealmTeam>(CurrentTeam.Id);
                realm.Write(() =>
                {
                    // A null TeamsToAdd or UsersToAdd is treated as empty, so either list may be
                    // omitted.
                    foreach (var team in updateInfo.TeamsToAdd ?? Enumerable.Empty<ITeam>())
                    {
                        var realmTeamToAdd = realm.Get<Data.RealmDatabase.Model.Team.RealmTeam>(team.Id);
                        // Each record gets a fresh id from IdHelper and has both the object link
                        // and the matching id field set; SyncedDate starts null and NeedSync true.
                        var realmIssueTeamParticipant = new RealmIssueTeamParticipant()
                        {
                            Id = IdHelper.GetNewId(),
                            CreatedDate = createdDate,
                            IssueId = realmIssue.Id,
                            Issue = realmIssue,
                            TeamId = realmTeamToAdd.Id,
                            Team = realmTeamToAdd,
                            SyncedDate = null,
                            CreatedByUserId = createdByUser.Id,
                            CreatedByUser = createdByUser,
                            CreatedByTeamId = createdByTeam.Id,
                            CreatedByTeam = createdByTeam,
                            NeedSync = true
                        };

                        // With update set to false, Realm throws rather than overwriting if the
                        // primary key already exists.
                        realm.Add(realmIssueTeamParticipant, update: false);
                    }

                    foreach (var user in updateInfo.UsersToAdd ?? Enumerable.Empty<Business.Contract.Model.User.IUser>())
                    {
                        var realmUserToAdd = realm.Get<Data.RealmDatabase.Model.User.RealmUser>(user.Id);
                        var realmIssueUserParticipant = new RealmIssueUserParticipant()
                        {
                            Id = IdHelper.GetNewId(),
                            CreatedDate = createdDate,
                            IssueId = realmIssue.Id,
                            Issue = realmIssue,
                            UserId = realmUserToAdd.Id,
                            User = realmUserToAdd,
                            SyncedDate = null,
                            CreatedByUserId = createdByUser.Id,
                            CreatedByUser = createdByUser,
                            CreatedByTeamId = createdByTeam.Id,
                            CreatedByTeam = createdByTeam,
                            NeedSync = true
                        };

                        // The user participant is added the same way as the team participant,
                        // inside the same transaction.
                        realm.Add(realmIssueUserParticipant, update: false);
                    }
                });

                // Converted after Write returns, so the new participant records are already
                // committed when the viewer is built.
                return _issueViewerVirtualEntityConverter.Convert(realmIssue);
            })).ResolveAsync();
        }
    }
}
