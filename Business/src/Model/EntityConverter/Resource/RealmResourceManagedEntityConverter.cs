/*
 * Converts a stored Realm resource record into a business resource whose file content is reached
 * through a lazy-loading resource service rather than read during conversion. DoConversion asks
 * the resource identifier for a description of the record once and takes the file format from it.
 * It then gives the entity two closures over that description: one reports whether the resource is
 * present and one opens it for reading. With no related entities to wait on, the resolve step only
 * synchronizes the entity through the base class's Synchronizer.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Resource;
using Business.Contract.Service.Resource;
using Business.Model.Entity.Resource;
using Business.Resource;
using Business.Service.Resource;
using Common.Extension;
using Data.RealmDatabase.Model.Resource;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Resource
{
    internal class RealmResourceManagedEntityConverter : AbstractManagedEntityConverter<RealmResource, IResource>
    {
        private readonly IRealmEntityResourceIdentifier _entityResourceIdentifier;
        private readonly ILazyLoadingResourceService _resourceService;

        public RealmResourceManagedEntityConverter(IEntitySynchronizer<IResource> synchronizer, ILazyLoadingResourceService resourceService, IRealmEntityResourceIdentifier entityResourceIdentifier) : base(synchronizer)
        {
            resourceService.AssertNotNull(nameof(resourceService));
            entityResourceIdentifier.AssertNotNull(nameof(entityResourceIdentifier));

            _entityResourceIdentifier = entityResourceIdentifier;
            _resourceService = resourceService;
        }

        protected override IUnresolvedEntity<IResource> DoConversion(RealmResource data, IConversionContext conversionContext, System.Func<IResource, System.Func<System.Func<Task>, IUnresolvedEntity<IResource>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));
            
            var entity = Create(data);

            var unresolvedResourceFactory = unresolvedEntityFactory(entity);

            var resourceDescription = _entityResourceIdentifier.GetResourceDescription(data);
            entity.FileFormatType = resourceDescription.ResourceFormatType;

            // This check runs on each call, so the downloaded state reflects the service at that
            // moment rather than at conversion time.
            entity.IsDownloadedEvaluator = () => _resourceService.Exists(resourceDescription);

            // A resource that is already present is opened directly. Otherwise the service is
            // asked whether it can lazy-load it, and only a yes leads to opening a read stream.
            // When neither holds, the loader returns null, which signals an unavailable resource.
            entity.ResourceLoader = async () =>
            {
                bool isAvailable = _resourceService.Exists(resourceDescription);

                if (!isAvailable)
                {
                    isAvailable = await _resourceService.CanLazyLoadAsync(resourceDescription);
                }

                if (isAvailable)
                {
                    return await _resourceService.GetResourceStreamAsync(resourceDescription, AccessMode.Read);
                }

                return null;
            };

            // Synchronization happens inline here, so the step returns an already completed task.
            return unresolvedResourceFactory(() =>
            {
                entity.SynchronizeThrough(Synchronizer);

                return Task.CompletedTask;
            });
        }

        protected override string GetId(RealmResource data)
        {
            return data.Id;
        }

        private Entity.Resource.Resource Create(RealmResource data)
        {
            return new Entity.Resource.Resource(data.Id)
            {
                FileSize = data.FileSize >= 0 ? (ulong?)data.FileSize : null
            };
        }
    }
}
