/*
 * Records a scanning projection for each new form field history entry whose data input info holds
 * scanning details. EntityCreated checks the entry synchronously. A background task then builds
 * the projection from the scanning info and fills in the form and process Ids from the stored
 * history in the project realm. It writes the projection to the separate projection realm unless
 * one already exists for that history Id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Extension.Model.Common.Field.History.MetaData;
using Business.Contract.Manager;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Extension.Context;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Projection;
using EntitySynchronizer.Contract.Listener;
using Realms;

namespace Business.Implementation.EntitySynchronizer.Listener.ScanningDataInputProjection
{
    internal class FormFieldHistoryScanningDataInputProjectorEntityCreatedListener : IEntityCreatedListener<IFormFieldHistory>
    {
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IEnumConverter<ScanningType> _scanningTypeEnumConverter;

        public FormFieldHistoryScanningDataInputProjectorEntityCreatedListener(IProjectContextProvider projectContextProvider,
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

        public void EntityCreated(IFormFieldHistory entity)
        {
            // The null check comes first, so TryGetScanningInfo is only reached when DataInputInfo
            // exists; entries without scanning info start no task and write nothing.
            if (entity.MetaData?.DataInputInfo != null &&
            entity.MetaData.DataInputInfo.TryGetScanningInfo(out ScanningInfo scanningInfo))
            {
                // Not awaited: EntityCreated returns before anything is written, and nothing
                // observes the task, so a failure inside it does not reach the caller.
                Task.Run(async () =>
                {
                    var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);

                    // The scanning type is stored in its string form from the enum converter, and
                    // the content hash is copied as is.
                    var p = new RealmFormFieldScanningDataInputProjection()
                    {
                        FormFieldHistoryId = entity.Id,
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
                        // Reads the stored history by the created entity's Id to take its form Id
                        // and its form's process Id; this must finish before the write below,
                        // which stores both values.
                        var fieldHistory = realm.Find<global::Data.RealmDatabase.Model.Form.Field.RealmFormFieldHistory>(entity.Id);
                        p.FormId = fieldHistory.FormId;
                        p.ProcessId = fieldHistory.Form.ProcessId;
                    });

                    await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        // A projection already stored for this history Id means the entry was
                        // handled before, so a repeated EntityCreated adds nothing.
                        if (realm.All<RealmFormFieldScanningDataInputProjection>()
                                .Where(x => x.FormFieldHistoryId == p.FormFieldHistoryId)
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
