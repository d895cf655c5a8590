/*
 * Wraps another resolver so that an id whose entity cannot be found yields null instead of a
 * DependencyNotFoundException. Any other exception still propagates from the wrapped resolver,
 * including DependencyNullException for a null id.
 */
using Business.Contract.Exceptions.Synchronization;
using Data.RealmDatabase.Model;
using Realms;

namespace Business.Implementation.Synchronization
{
    internal class AllowDependencyNotFoundResolutionRealmResolverDecorator<TRealmEntity> : BaseRealmResolverDecorator<TRealmEntity>
        where TRealmEntity : class, IRealmObjectBase, IRealmEntity
    {
        public AllowDependencyNotFoundResolutionRealmResolverDecorator(IRealmResolver<TRealmEntity> realmResolver) : base(realmResolver)
        {
        }

        public override TRealmEntity Resolve(string id)
        {
            try
            {
                return RealmResolver.Resolve(id);
            }
            catch(DependencyNotFoundException)
            {
                return null;
            }
        }
    }
}
