/*
 * Contract for asynchronously linking a document to a link field of type TLinkField.
 */
namespace Presentation.Implementation.Presentation.Service.Item.Field.Link
{
    using System.Threading.Tasks;

    public interface IDocumentLinkFieldService<TLinkField>
    {
        Task LinkDocumentToFieldAsync(TLinkField linkField);
    }
}
