/*
 * Declares an unresolved object that also exposes its business entity as Entity.
 */
namespace Business.Model.EntityConverter
{
    using Business.Contract.Model;

    public interface IUnresolvedEntity<B> : IUnresolvedObject<B>
        where B : class, IEntity
    {
        B Entity { get; }
    }
}
