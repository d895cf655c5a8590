/*
 * Converts a Realm user row into a business User and defers its image and synchronization setup to
 * the resolve step. DoConversion builds the entity from the row's fields and registers it through
 * the base class's factory. It supplies a callback that, when resolved, attaches a lazy image
 * stream only if the resource exists and binds the entity to the synchronizer. GetId uses the row
 * Id, so cached entries are keyed by user id.
 */
using Common.Extension;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Extensions;
using System;
using Business.Contract.Model.User;
using EntitySynchronizer.Contract.Synchronizer;
using System.Threading.Tasks;
using Business.Contract.Service.Resource;
using Business.Resource;

namespace Business.Model.EntityConverter.User
{
    internal class RealmUserManagedEntityConverter : AbstractManagedEntityConverter<RealmUser, Contract.Model.User.IUser>
    {
        private readonly IEntityResourceIdentifier _entityResourceIdentifier;
        private readonly IResourceService _resourceService;

        public RealmUserManagedEntityConverter(IEntitySynchronizer<IUser> userSynchronizer,
                                               IResourceService resourceService,
                                               IEntityResourceIdentifier entityResourceIdentifier)
            : base(userSynchronizer)
        {
            resourceService.AssertNotNull(nameof(resourceService));
            entityResourceIdentifier.AssertNotNull(nameof(entityResourceIdentifier));
            _resourceService = resourceService;
            _entityResourceIdentifier = entityResourceIdentifier;
        }

        protected override IUnresolvedEntity<IUser> DoConversion(RealmUser data, IConversionContext conversionContext, Func<IUser, Func<Func<Task>, IUnresolvedEntity<IUser>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            Model.Entity.User.User entity = Create(data);
            // The first factory call caches the entity before the callback exists, so nested
            // conversions of this user already see it; the callback itself runs synchronously and
            // returns a completed task.
            return unresolvedEntityFactory(entity)(
                () =>
                {
                    var userImageDescription = _entityResourceIdentifier.GetResourceDescription(entity);
                    if(_resourceService.Exists(userImageDescription))
                    {
                        // The stream is fetched again on each call of ImageStream, blocking on the
                        // async result.
                        entity.ImageStream = () => _resourceService.GetResourceStreamAsync(userImageDescription, AccessMode.Read).Result;
                    }
                    entity.SynchronizeThrough(Synchronizer);
                    return Task.CompletedTask;
                });
        }

        protected override string GetId(RealmUser data)
        {
            return data.Id;
        }

        private Model.Entity.User.User Create(RealmUser data)
        {
            // A null locale stays null; otherwise the stored name builds a CultureInfo, which
            // throws for a culture name .NET does not recognise.
            return new Model.Entity.User.User(data.Id)
            {
                Locale = data.Locale == null ? null : new System.Globalization.CultureInfo(data.Locale),
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                DisplayName = data.DisplayName,
                Email = data.Email
            };
        }
    }
}
