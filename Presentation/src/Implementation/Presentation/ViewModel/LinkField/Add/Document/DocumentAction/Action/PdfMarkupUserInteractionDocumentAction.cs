/*
 * Offers a user-driven action that opens a document in the PDF editor and hands back the edited
 * result as a new document file. The original is returned untouched when the editor gives back no
 * file. Otherwise the edited temporary file is wrapped as a PDF document carrying the original
 * name, and if the original could be deleted, the new file is returned inside a decorator that
 * also holds the original.
 */
using System.Threading.Tasks;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using Common.Contract;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Action
{
    /// <inheritdoc cref="IUserInteractionDocumentAction" />
    public partial class PdfMarkupUserInteractionDocumentAction : IUserInteractionDocumentAction
    {
        private readonly IPdfEditorService _pdfEditorService;
        /// <summary>
        /// Handed to each temporary document file built from an edited result.
        /// </summary>
        private readonly IFileThumbnailService _fileThumbnailService;

        /// <inheritdoc />
        public string ActionName => Strings.LinkFieldAddDocumentPdfMarkupDocumentActionName;

        /// <inheritdoc />
        public IFontBasedIcon Icon { get; }

        /// <summary>
        ///     Default constructor
        /// </summary>
        /// <param name="pdfEditorService">Pdf editor service used to edit pdf</param>
        public PdfMarkupUserInteractionDocumentAction(IPdfEditorService pdfEditorService, IFileThumbnailService fileThumbnailService)
        {
            pdfEditorService.AssertNotNull(nameof(pdfEditorService));
            fileThumbnailService.AssertNotNull(nameof(fileThumbnailService));
            
            _pdfEditorService = pdfEditorService;
            _fileThumbnailService = fileThumbnailService;
            // Built once here, so every call to Icon returns the same instance.
            Icon = MaterialDesignIconsHelper.FromCode("mdi-pencil", true);
        }

        /// <inheritdoc />
        public async Task<IDocumentFile> PerformActionAsync(IDocumentFile documentFile)
        {
            documentFile.AssertNotNull(nameof(documentFile));
            
            // The editor receives only a title, taken from the document's name, and the path of
            // the file to open.
            var pdfDocumentConfiguration = new PdfDocumentEditingConfiguration.Builder
            {
                Title = documentFile.Name,
                FilePath = documentFile.FilePath
            }.Build();

            var newPdfTempFile = await _pdfEditorService.EditAsync(pdfDocumentConfiguration);

            // No file back from the editor means the input document is returned as the result,
            // unchanged.
            if (newPdfTempFile == null)
            {
                return documentFile;
            }

            var decoratedPdfDocFile = new TempFileDocumentFile(_fileThumbnailService);
            decoratedPdfDocFile.InitWithTempFile(newPdfTempFile, FileFormatType.Pdf);
            // Without this the edited file would not carry the original document's name.
            decoratedPdfDocFile.Name = documentFile.Name;

            // Keeps a reference to the deletable original next to the edited copy, so the result
            // still exposes the original through the decorator.
            if (documentFile is IDeletableDocumentFile deletableDocumentFile)
            {
                return new DeletableDocumentFileDecorator(deletableDocumentFile, decoratedPdfDocFile);
            }

            return decoratedPdfDocFile;
        }
    }
}
