/*
 * Produces new string ids; T is contravariant and limited to entities.
 */
using Business.Contract.Model;

namespace Business.Service
{
    public interface IEntityIdGenerator<in T>
        where T : IEntity
    {
        string NewId();
    }
}
