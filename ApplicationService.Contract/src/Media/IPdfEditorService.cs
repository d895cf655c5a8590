/*
 * Contract that checks whether a PDF at a path can be edited, and edits it according to a
 * configuration into a temp file.
 */
using ApplicationService.Contract.File;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Media
{
    public interface IPdfEditorService
    {
        Task<bool> CanEditAsync(string pdfFilePath);

        Task<ITempFile> EditAsync(PdfDocumentEditingConfiguration configuration);
    }
}
