/*
 * Links the document previews the user has reviewed into the link field held by the given wrapper,
 * as one awaited operation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.ViewModel.LinkField.Add.Document
{
    public interface IDocumentLinker 
    {
        Task LinkPreviewedDocumentsAsync(LinkFieldWrapper linkFieldWrapper, IEnumerable<LinkDocumentPreviewViewModel> linkDocumentPreviewViewModels);
    }
}
