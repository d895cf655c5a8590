using Data.RealmDatabase.Model;
using Realms;

namespace Business.Implementation.Synchronization
{
    internal static class RealmResolverDecoratorExtensions
    {
        /// <summary>
        /// Chaining both wrappers lets a resolver accept a missing id and a missing record at once;
        /// the order does not change the result.
        /// </summary>
        public static IRealmResolver<TRealmEntity> AllowNullId<TRealmEntity>(this IRealmResolver<TRealmEntity> resolver) where TRealmEntity : class, IRealmObjectBase, IRealmEntity
        {
            // If id is null / empty, instead of throwing an exception, it will return null.
            return new AllowNullIdResolutionRealmResolverDecorator<TRealmEntity>(resolver);
        }

        /// <summary>
        /// A null id still throws here unless AllowNullId is also applied.
        /// </summary>
        public static IRealmResolver<TRealmEntity> AllowDependencyNotFound<TRealmEntity>(this IRealmResolver<TRealmEntity> resolver) where TRealmEntity : class, IRealmObjectBase, IRealmEntity
        {
            // Similar to AllowNullId, if realm entity is not found, it will not throws an exception.
            return new AllowDependencyNotFoundResolutionRealmResolverDecorator<TRealmEntity>(resolver);
        }
    }
}
