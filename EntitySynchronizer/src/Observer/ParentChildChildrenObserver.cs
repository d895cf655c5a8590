/*
 * Narrows one shared stream of child notifications down to those that belong to a given parent.
 * ObserveChildrenOf first asks the validation function whether the parent type may own this child
 * type. It then returns a filtered view: for each non-null notification, it blocks on the
 * resolving function to get the child's parent id for that parent type and compares it with the
 * parent's id. Nothing is cached, so resolution runs again for every notification on every
 * subscription.
 */
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Observer;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace EntitySynchronizer.Observer
{
    public class ParentChildChildrenObserver<TChild> : IChildrenObserver<TChild> where TChild : class, IEntity
    {
        private readonly Func<Type, bool> _parentChildRelationshipValidationFunction;
        private readonly Func<TChild, Type, Task<string>> _parentIdResolvingFunction;
        private readonly IObservable<IEntityChild<TChild>> _dependencyObservable;

        public ParentChildChildrenObserver(
            Func<Type, bool> parentChildRelationshipValidationFunction,
            Func<TChild, Type, Task<string>> parentIdResolvingFunction,
            IObservable<IEntityChild<TChild>> dependencyObservable)
        {
            _parentChildRelationshipValidationFunction = parentChildRelationshipValidationFunction ?? throw new ArgumentNullException(nameof(parentChildRelationshipValidationFunction));
            _parentIdResolvingFunction = parentIdResolvingFunction ?? throw new ArgumentNullException(nameof(parentIdResolvingFunction));
            _dependencyObservable = dependencyObservable ?? throw new ArgumentNullException(nameof(dependencyObservable));
        }

        public IObservable<IEntityChild<TChild>> ObserveChildrenOf<TParent>(TParent parent) where TParent : class, IEntity
        {
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            if (!_parentChildRelationshipValidationFunction(typeof(TParent)))
            {
                // This check runs when the method is called, before anything subscribes.
                throw new Exception($"Type {typeof(TParent).Name} cannot depends on {typeof(TChild).Name}");
            }

            // The id is captured once here and then used by every comparison the filter makes.
            var parentId = parent.Id;

            // The filter is lazy: nothing runs until someone subscribes, and each subscriber gets
            // its own subscription to _dependencyObservable. If the resolving function throws,
            // Where ends that subscription with the error.
            return _dependencyObservable.Where(child => child != null)
                                        .Where(child => _parentIdResolvingFunction(child.Entity, typeof(TParent))
                                        .GetAwaiter()
                                        .GetResult() == parentId);
        }
    }
}
