/*
 * An entity that exposes a root entity of type T.
 */
using Business.Contract.Model;

namespace Business.Contract.Service
{
    public interface IAggregate<T> : IEntity where T : IEntity
    {
        T RootEntity { get; }
    }
}
