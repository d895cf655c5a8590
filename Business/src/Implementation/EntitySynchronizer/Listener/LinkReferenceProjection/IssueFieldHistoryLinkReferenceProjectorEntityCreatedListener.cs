/*
 * Projects link issue field history entries into link reference rows whose parent item is the
 * issue that owns the field. An entry is skipped unless its template content type is Link and its
 * metadata is link issue metadata. A background Task.Run, not awaited, reads the owning issue id
 * from the project realm by the history entity's id. It then writes the projection through
 * DoProjection on the projection realm's thread. An issue can be both the parent item and, through
 * IssueIds, a linked item.
 */
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Extension.Context;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Data.RealmDatabase.Model.Issue;
using Realms;
using System;

using System.Threading.Tasks;

namespace Business.Implementation.EntitySynchronizer.Listener.LinkReferenceProjection
{
    internal class IssueFieldHistoryLinkReferenceProjectorEntityCreatedListener
        : BaseFieldHistoryLinkReferenceProjectorEntityCreatedListener<IIssueFieldHistory>
    {
        public IssueFieldHistoryLinkReferenceProjectorEntityCreatedListener(
            ILogger logger,
            IProjectContextProvider projectContextProvider,
            IBusinessContextManager businessContextManager,
            IEnumConverter<ItemType> itemTypeConverter)
            : base(logger, projectContextProvider, businessContextManager, itemTypeConverter) { }

        protected override void ProjectIfNeeded(IIssueFieldHistory entity)
        {
            // Fields with any other content type carry no link ids, so their projections stay as
            // they are.
            if (entity.IssueFieldTemplate.ContentType != IssueFieldTemplateContentType.Link)
                return;

            var linkFieldHistoryMetaData = entity.MetaData as ILinkIssueFieldHistoryMetaData;

            if (linkFieldHistoryMetaData is null)
                return;

            // EntityCreated returns at once; failures inside this task do not reach the caller.
            Task.Run(async () =>
            {
                var projectContext = ProjectContextProvider.GetProjectContext(BusinessContextManager);

                var issueId = await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(
                    (realm) =>
                    {
                        // The issue id is not on the history entity itself, so it is read from the
                        // stored issue field history record with the same id.
                        var realmField = realm.Find<RealmIssueFieldHistory>(entity.Id);
                        return realmField.IssueId;
                    });

                // Projection rows are kept in a separate projection realm, written on its own
                // realm thread after the issue id lookup completes.
                await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync((realm) =>
                {
                    DoProjection(
                        realm: realm, 
                        parentField: new FieldInfo
                        {
                            ParentItemType = ItemType.Issue,
                            FieldTemplateId = entity.IssueFieldTemplate.Id,
                            ParentItemId = issueId,
                            ReferenceCreatedDate = entity.CreatedDate,
                            ReferenceReceivedDate = entity.ReceivedDate
                        },
                        data: new LinkFieldHistoryData
                        {
                            IssueIds = linkFieldHistoryMetaData.IssueIds,
                            ProcessIds = linkFieldHistoryMetaData.ProcessIds
                        });
                });
            });
        }
    }
}
