/*
 * Builds a business Bundle from a stored Realm bundle record and returns it wrapped as an
 * unresolved entity. All fields are copied when the entity is created. The resolver step, which
 * runs only when the unresolved entity is resolved, just hands the bundle to the synchronizer,
 * because no nested entities are converted here.
 */
using System;
using Business.Contract.Model;
using Business.Contract.Model.Bundle;
using Business.Model.Entity.Bundle;
using Common.Extension;
using Common.TransformedEntity.Contract;
using Data.RealmDatabase.Model.Bundle;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Bundle
{
    internal class RealmBundleManagedEntityConverter : AbstractManagedEntityConverter<RealmBundle, IBundle>
    {
        public RealmBundleManagedEntityConverter(IEntitySynchronizer<IBundle> bundleEntitySynchronizer) : base(
            bundleEntitySynchronizer)
        {
        }

        /// <summary>
        /// The factory is curried: applying it to the entity gives a function that takes the
        /// resolver delegate. The delegate returns an already completed task because the
        /// synchronization call here is synchronous.
        /// </summary>
        protected override IUnresolvedEntity<IBundle> DoConversion(RealmBundle data,
            IConversionContext conversionContext,
            Func<IBundle, Func<Func<System.Threading.Tasks.Task>, IUnresolvedEntity<IBundle>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);

            return unresolvedEntityFactory(entity)(() =>
            {
                entity.SynchronizeThrough(Synchronizer);
                return System.Threading.Tasks.Task.CompletedTask;
            });
        }

        protected override string GetId(RealmBundle data)
        {
            return data.Id;
        }

        private Business.Model.Entity.Bundle.Bundle Create(RealmBundle data)
        {
            return new Business.Model.Entity.Bundle.Bundle(data.Id)
            {
                Color = data.Color.ToColor(),
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                Title = data.Title
            };
        }
    }
}
