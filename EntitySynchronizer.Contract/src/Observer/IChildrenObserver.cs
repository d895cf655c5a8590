using EntitySynchronizer.Contract.Entity;
using System;

namespace EntitySynchronizer.Contract.Observer
{
    /// <summary>
    /// Tells when children of type TChild are added to or removed from a parent.
    /// </summary>
    public interface IChildrenObserver<TChild> where TChild : class, IEntity
    {
        IObservable<IEntityChild<TChild>> ObserveChildrenOf<TParent>(TParent parent) where TParent : class, IEntity;
    }
}
