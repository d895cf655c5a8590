/*
 * Converts a stored Realm issue status record into a business IssueStatus wrapped as an unresolved
 * entity, following the same pattern as the form status converter. No nested entities are
 * converted. The resolver step only synchronizes the status. Flags, sort order and dates are
 * copied directly, the color is parsed from hex, and the tag collections are copied into read-only
 * lists.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model;
using Business.Contract.Model.Issue.Status;
using Business.Model.Entity.Issue;
using Business.Model.EntityConverter.Issue;
using Common.Extension;
using Common.Helper;
using Common.TransformedEntity.Contract;
using Data.RealmDatabase.Model.Issue;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Issue
{
    internal class RealmIssueStatusManagedEntityConverter : AbstractManagedEntityConverter<RealmIssueStatus, IIssueStatus>
    {
        public RealmIssueStatusManagedEntityConverter(
            IEntitySynchronizer<IIssueStatus> entitySynchronizer) : base(entitySynchronizer)
        {
        }

        protected override IUnresolvedEntity<IIssueStatus> DoConversion(RealmIssueStatus data,
            IConversionContext conversionContext,
            Func<IIssueStatus, Func<Func<Task>, IUnresolvedEntity<IIssueStatus>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));
            var entity = Create(data);
            // The resolver synchronizes synchronously and returns Task.CompletedTask, so awaiting
            // this entity's resolution finishes as soon as the synchronization call returns.
            return unresolvedEntityFactory(entity)(() =>
            {
                entity.SynchronizeThrough(Synchronizer);
                return Task.CompletedTask;
            });
        }

        protected override string GetId(RealmIssueStatus data)
        {
            return data.Id;
        }

        private IssueStatus Create(RealmIssueStatus data)
        {
            return new IssueStatus(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                Title = data.Title,
                IsDraft = data.IsDraft,
                IsInitial = data.IsInitial,
                IsTerminal = data.IsTerminal,
                IsPassed = data.IsPassed,
                Color = ColorHelper.FromHexString(data.Color),
                ConditionalEditing = data.ConditionalEditing,
                Sort = data.Sort,
                EditableIssueFieldTags = data.EditableIssueFieldTags.ToList().AsReadOnlyCollection(),
                Tags = data.Tags.Select(x => x).ToList().AsReadOnlyCollection()
            };
        }
    }
}
