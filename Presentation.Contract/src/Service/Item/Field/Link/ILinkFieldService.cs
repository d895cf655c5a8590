using System.Threading.Tasks;

namespace Presentation.Contract.Service.Item.Field.Link
{
    /// <summary>
    /// This interface declares methods for managing link field.
    /// </summary>
    /// <typeparam name="TLinkField">Link field type</typeparam>
    public interface ILinkFieldService<TLinkField>
    {
        /// <summary>
        /// Manages link field.
        /// </summary>
        /// <param name="linkField">Link field</param>
        Task ManageLinkFieldAsync(TLinkField linkField);

        /// <summary>
        /// Links items to the field.
        /// </summary>
        /// <param name="linkField">Link field</param>
        /// <param name="options">Link item options</param>
        Task LinkItemToFieldAsync(TLinkField linkField, LinkFieldItemLinkingOptions? options = null);

        /// <summary>
        /// Links document to a field.
        /// </summary>
        /// <param name="linkField">Link field</param>
        Task LinkDocumentToFieldAsync(TLinkField linkField);
    }
}
