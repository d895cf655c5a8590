/*
 * Converts a stored Realm form status record into a business FormStatus, wrapped as an unresolved
 * entity. No nested entities are converted. The resolver step only synchronizes the status itself.
 * Scalar fields are copied directly, the color is parsed from a hex string, and the tag
 * collections are copied into read-only lists.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model;
using Business.Contract.Model.Form.FormStatus;
using Business.Model.EntityConverter.Form.FormStatus;
using Common.Extension;
using Common.TransformedEntity.Contract;
using Data.RealmDatabase.Model.Form.FormStatus;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Form.FormStatus
{
    internal class RealmFormStatusManagedEntityConverter : AbstractManagedEntityConverter<RealmFormStatus, IFormStatus>
    {
        public RealmFormStatusManagedEntityConverter(IEntitySynchronizer<IFormStatus> formStatusSynchronizer) : base(
            formStatusSynchronizer)
        {
        }

        protected override IUnresolvedEntity<IFormStatus> DoConversion(RealmFormStatus data,
            IConversionContext conversionContext,
            Func<IFormStatus, Func<Func<Task>, IUnresolvedEntity<IFormStatus>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);

            // The async lambda contains no await, so synchronization runs synchronously when the
            // resolver is invoked, and the returned task is already complete.
            return unresolvedEntityFactory(entity)(async () => { entity.SynchronizeThrough(Synchronizer); });
        }

        protected override string GetId(RealmFormStatus data)
        {
            return data.Id;
        }

        private Business.Model.Entity.Form.FormStatus.FormStatus Create(RealmFormStatus data)
        {
            return new Business.Model.Entity.Form.FormStatus.FormStatus(data.Id)
            {
                ConditionalEditing = data.ConditionalEditing,
                IsDraft = data.IsDraft,
                IsInitial = data.IsInitial,
                IsPassed = data.IsPassed,
                IsTerminal = data.IsTerminal,
                Color = Common.Helper.ColorHelper.FromHexString(data.Color),
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                Sort = data.Sort,
                EditableFormFieldTags = data.EditableFormFieldTags.ToList().AsReadOnlyCollection(),
                Tags = data.Tags.Select(x => x).ToList().AsReadOnlyCollection(),
                Title = data.Title
            };
        }
    }
}
