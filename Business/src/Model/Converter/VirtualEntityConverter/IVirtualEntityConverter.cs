/*
 * Converts a Realm object into an unresolved virtual entity wrapper; both type parameters must be
 * classes.
 */
using Realms;

namespace Business.Model.Converter.VirtualEntityConverter
{
    using Business.Contract.Model;

    internal interface IVirtualEntityConverter<D, B>
        where D : class, IRealmObjectBase
        where B : class, IVirtualEntity
    {
        IUnresolvedVirtualEntity<B> Convert(D data);
    }
}
