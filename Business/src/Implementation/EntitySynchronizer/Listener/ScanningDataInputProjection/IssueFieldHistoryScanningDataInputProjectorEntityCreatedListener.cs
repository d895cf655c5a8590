/*
 * Records a scanning projection for each new issue field history entry whose data input info holds
 * scanning details. EntityCreated checks the entry synchronously. A background task then builds
 * the projection from the scanning info and copies the issue Id, value and created and received
 * dates from the stored history in the project realm. It writes the projection to the separate
 * projection realm unless one already exists for that history Id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Extension.Model.Common.Field.History.MetaData;
using Business.Contract.Manager;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Extension.Context;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Projection;
using EntitySynchronizer.Contract.Listener;
using Realms;

namespace Business.Implementation.EntitySynchronizer.Listener.ScanningDataInputProjection
{
    internal class IssueFieldHistoryScanningDataInputProjectorEntityCreatedListener : IEntityCreatedListener<IIssueFieldHistory>
    {
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IEnumConverter<ScanningType> _scanningTypeEnumConverter;

        public IssueFieldHistoryScanningDataInputProjectorEntityCreatedListener(IProjectContextProvider projectContextProvider,
            IBusinessContextManager businessContextManager,
            IEnumConverter<ScanningType> scanningTypeEnumConverter)
        {
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            scanningTypeEnumConverter.AssertNotNull(nameof(scanningTypeEnumConverter));

            _projectContextProvider = projectContextProvider;
            _businessContextManager = businessContextManager;
            _scanningTypeEnumConverter = scanningTypeEnumConverter;
        }

        public void EntityCreated(IIssueFieldHistory entity)
        {
            // Entries without MetaData or DataInputInfo carry no scanning info and are skipped.
            if (entity.MetaData?.DataInputInfo != null && entity.MetaData.DataInputInfo.TryGetScanningInfo(out ScanningInfo scanningInfo))
            {
                // Not awaited: EntityCreated returns before anything is written, and nothing
                // observes the task, so a failure inside it does not reach the caller.
                Task.Run(async () =>
                {
                    var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);

                    // Both Id and IssueFieldHistoryId take the history entry's Id, so the
                    // projection carries the same key as the entry it describes; the scanning type
                    // is stored in its string form from the enum converter.
                    var p = new RealmIssueFieldScanningDataInputProjection()
                    {
                        Id = entity.Id,
                        IssueFieldHistoryId = entity.Id,
                        ScanningType = _scanningTypeEnumConverter.ToString(scanningInfo.ScanningType),
                        ScanningContentHash = scanningInfo.ContentHash
                    };

                    // Only an NFC scan whose Extra is an NFCScanningInfoExtra contributes its tag
                    // identifier; every other case leaves Extra unset.
                    if (scanningInfo.ScanningType == ScanningType.NFC)
                    {
                        if (scanningInfo.Extra is NFCScanningInfoExtra extra)
                        {
                            p.Extra = extra.TagIdentifier;
                        }
                    }

                    await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        // The remaining fields come from this stored record rather than from the
                        // passed entity, and this step must finish before the write below, which
                        // stores them.
                        var fieldHistory = realm.Find<global::Data.RealmDatabase.Model.Issue.RealmIssueFieldHistory>(entity.Id);
                        p.IssueId = fieldHistory.IssueId;
                        // The search reads the latest filled scan of each issue: its value and dates.
                        p.IssueFieldHistoryValue = fieldHistory.Value;
                        p.CreatedDate = fieldHistory.CreatedDate;
                        p.ReceivedDate = fieldHistory.ReceivedDate;
                    });

                    await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        // A projection already stored for this history Id means the entry was
                        // handled before, so a repeated EntityCreated adds nothing.
                        if (realm.All<RealmIssueFieldScanningDataInputProjection>()
                                .Where(x => x.IssueFieldHistoryId == p.IssueFieldHistoryId)
                                .Any())
                        {
                            return;
                        }

                        realm.Write(() =>
                        {
                            // With update: false the projection is added as a new object instead
                            // of overwriting an existing one.
                            realm.Add(p, update: false);
                        });
                    });
                });
            }
        }
    }
}
