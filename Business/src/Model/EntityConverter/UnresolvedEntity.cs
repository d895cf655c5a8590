/*
 * Unresolved wrapper for business entities that exposes the base object as Entity.
 */
using Business.Contract.Model;

namespace Business.Model.EntityConverter
{
    internal class UnresolvedEntity<B> : UnresolvedObject<B>, IUnresolvedEntity<B> where B : class, IEntity
    {
        public virtual B Entity { get => Object; set => Object = value; }
    }
}
