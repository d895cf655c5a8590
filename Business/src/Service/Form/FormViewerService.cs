/*
 * Reads and updates which teams and users can view a form. The viewer is produced by a virtual
 * entity converter from the stored form row. Updating adds team and user participant rows for the
 * form in one Realm write, then converts the form after that write. All Realm access runs on the
 * project's realm thread, and the converted viewer is resolved after returning from it.
 */
using Business.Contract.Manager;
using Business.Contract.Model.Form;
using Business.Contract.Service.Form;
using Business.Contract.Service.Viewer;
using Business.Extension;
using Business.Helper;
using Business.Model.Converter.VirtualEntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Common.Extension;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Business.Service.Form
{
    internal class FormViewerService : AbstractProjectContextedService, IFormViewerService
    {
        private readonly IVirtualEntityConverter<RealmForm, IFormViewer> _formViewerVirtualEntityConverter;

        public FormViewerService(
            IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
            IVirtualEntityConverter<RealmForm, IFormViewer> formViewerVirtualEntityConverter) :
            base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            formViewerVirtualEntityConverter.AssertNotNull(nameof(formViewerVirtualEntityConverter));

            _formViewerVirtualEntityConverter = formViewerVirtualEntityConverter;
        }

        /// <summary>
        /// Builds the viewer from the current form row without writing anything.
        /// </summary>
        public async Task<IFormViewer> GetCurrentViewerAsync(IForm entity)
        {
            var unresolvedViewer = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(
                (realm) =>
                {
                    var form = realm.Get<RealmForm>(entity.Id);
                    return _formViewerVirtualEntityConverter.Convert(form);
                });

            return await unresolvedViewer.ResolveAsync();
        }
        public async Task<IFormViewer> UpdateViewerAsync(IForm entity, ViewerUpdateInfo updateInfo)
        {
            var unresolvedViewer = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(
                (realm) =>
                {
                    var form = realm.Get<RealmForm>(entity.Id);

                    // One timestamp is shared by every participant row created in this call.
                    var createdDate = DateTimeOffset.Now;
                    // The creating user and team are fetched once, before the write, and reused
                    // for every row.
                    var createdByUser = realm.Get<RealmUser>(CurrentUser.Id);
                    var createdByTeam = realm.Get<RealmTeam>(CurrentTeam.Id);
                    // Team and user participants are added in a single transaction. A null
                    // TeamsToAdd or UsersToAdd counts as empty, and each entry in either list
                    // yields one new row.
                    realm.Write(() =>
                    {
                        //Add team participants
                        foreach (var team in updateInfo.TeamsToAdd ?? Enumerable.Empty<Contract.Model.Team.ITeam>())
                        {
                            var realmTeam = realm.Get<RealmTeam>(team.Id);

                            // Each row gets a new Id from IdHelper. SyncedDate is null and
                            // NeedSync is true, marking it as not yet synchronised.
                            var formTeamParticipant = new RealmFormTeamParticipant
                            {
                                Id = IdHelper.GetNewId(),
                                CreatedDate = createdDate,
                                FormId = form.Id,
                                Form = form,
                                TeamId = realmTeam.Id,
                                Team = realmTeam,
                                SyncedDate = null,
                                CreatedByUserId = createdByUser.Id,
                                CreatedByUser = createdByUser,
                                CreatedByTeamId = createdByTeam.Id,
                                CreatedByTeam = createdByTeam,
                                NeedSync = true,
                            };
                            realm.Add(formTeamParticipant);
                        }
                        //Add user participants
                        foreach (var user in updateInfo.UsersToAdd ?? Enumerable.Empty<Contract.Model.User.IUser>())
                        {
                            var realmUser = realm.Get<RealmUser>(user.Id);

                            // Mirrors the team participant row but links a user instead. The same
                            // timestamp and creator are used.
                            var formTeamParticipant = new RealmFormUserParticipant
                            {
                                Id = IdHelper.GetNewId(),
                                CreatedDate = createdDate,
                                FormId = form.Id,
                                Form = form,
                                UserId = realmUser.Id,
                                User = realmUser,
                                SyncedDate = null,
                                CreatedByUserId = createdByUser.Id,
                                CreatedByUser = createdByUser,
                                CreatedByTeamId = createdByTeam.Id,
                                CreatedByTeam = createdByTeam,
                                NeedSync = true
                            };
                            realm.Add(formTeamParticipant);
                        }
                    });
                    // Conversion runs after the write transaction has finished, still on the realm
                    // thread, using the same form object.
                    return _formViewerVirtualEntityConverter.Convert(form);
                });

            // Resolution is awaited after leaving the realm thread, as in GetCurrentViewerAsync.
            return await unresolvedViewer.ResolveAsync();
        }
    }
}
