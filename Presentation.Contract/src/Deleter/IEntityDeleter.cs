/*
 * Attempts an asynchronous delete of an entity and reports through a boolean whether it happened.
 */
using System.Threading.Tasks;
using Business.Contract.Model;

namespace Presentation.Contract.Deleter
{
    public interface IEntityDeleter<TEntity> where TEntity : IEntity
    {
        Task<bool> TryDeleteAsync(TEntity entity);
    }
}
