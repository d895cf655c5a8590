/*
 * Wraps another resolver so that a null or empty id returns null without reaching it. Other ids
 * pass through unchanged, so an empty string never reaches the wrapped resolver's cache or
 * database lookup.
 */
using Data.RealmDatabase.Model;
using Realms;
using System;

namespace Business.Implementation.Synchronization
{
    internal class AllowNullIdResolutionRealmResolverDecorator<TRealmEntity> : BaseRealmResolverDecorator<TRealmEntity>
        where TRealmEntity : class, IRealmObjectBase, IRealmEntity
    {
        public AllowNullIdResolutionRealmResolverDecorator(IRealmResolver<TRealmEntity> realmResolver) : base(realmResolver)
        {
        }

        public override TRealmEntity Resolve(string id)
        {
            if (String.IsNullOrEmpty(id))
            {
                return null;
            }

            return RealmResolver.Resolve(id);
        }
    }
}
