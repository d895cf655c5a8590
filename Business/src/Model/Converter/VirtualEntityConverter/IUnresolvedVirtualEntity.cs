/*
 * Declares an unresolved object that also exposes its virtual entity through an Entity property.
 */
namespace Business.Model.Converter.VirtualEntityConverter
{
    using Business.Contract.Model;

    public interface IUnresolvedVirtualEntity<B> : IUnresolvedObject<B>
        where B : class, IVirtualEntity
    {
        B Entity { get; }
    }
}
