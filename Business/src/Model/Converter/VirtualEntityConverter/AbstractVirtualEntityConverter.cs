using Business.Contract.Model;
using Business.Model.EntityConverter;
using Realms;
using System.Threading.Tasks;

namespace Business.Model.Converter.VirtualEntityConverter
{
    /// <summary>
    /// Base for viewer entities that are built straight from a Realm object without a synchronizer;
    /// subclasses supply the resolving task.
    /// </summary>
    internal abstract class AbstractVirtualEntityConverter<D, B> : IVirtualEntityConverter<D, B>
        where D : class, IRealmObjectBase
        where B : class, IVirtualEntity
    {
        public abstract IUnresolvedVirtualEntity<B> Convert(D data);

        protected IUnresolvedVirtualEntity<B> ToUnresolvedVirtualEntity(B entity, System.Func<Task> resolvingTaskFactory)
        {
            // The continuation rethrows the outcome of a faulted or cancelled resolving task,
            // so the resulting task carries that failure instead of yielding the entity.
            return new UnresolvedEntity<B>()
            {
                Entity = entity,
                ResolvingTaskFactory = () => resolvingTaskFactory().ContinueWith(t => { t.GetAwaiter().GetResult(); return entity; }),
            };
        }

        /// <summary>
        /// Exposes the wrapped object under the name Entity expected by the virtual entity
        /// interface.
        /// </summary>
        private class UnresolvedEntity<X> : UnresolvedObject<X>, IUnresolvedVirtualEntity<X>
            where X : class, IVirtualEntity
        {
            public virtual X Entity
            {
                get { return Object; }
                set { Object = value; }
            }
        }
    }
}
