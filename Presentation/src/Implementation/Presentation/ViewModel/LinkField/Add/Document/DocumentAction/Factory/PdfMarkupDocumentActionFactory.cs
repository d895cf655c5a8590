/*
 * Offers the PDF markup action only for PDF documents that the PDF editor service reports it can
 * edit. Actions come from an injected delegate.
 */
using ApplicationService.Contract.Media;
using Common.Contract;
using Common.Extension;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Action;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using System;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Factory
{
  /// <summary>
  /// <see cref="IDocumentActionFactory" /> that creates <see cref="PdfMarkupUserInteractionDocumentAction" />.
  /// </summary>
  public class PdfMarkupDocumentActionFactory : IDocumentActionFactory
  {
    private readonly Func<PdfMarkupUserInteractionDocumentAction> _factory;
    /// <summary>
    /// Used only for the editability check in IsCompatible.
    /// </summary>
    private readonly IPdfEditorService _pdfEditorService;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfMarkupDocumentActionFactory" /> class.
    /// </summary>
    /// <param name="factory"><see cref="PdfMarkupUserInteractionDocumentAction" />.</param>
    /// <param name="pdfEditorService"><see cref="IPdfEditorService" />.</param>
    public PdfMarkupDocumentActionFactory(Func<PdfMarkupUserInteractionDocumentAction> factory,
                                          IPdfEditorService pdfEditorService)
    {
      factory.AssertNotNull(nameof(factory));
      pdfEditorService.AssertNotNull(nameof(pdfEditorService));

      _factory = factory;
      _pdfEditorService = pdfEditorService;
    }

    /// <inheritdoc />
    public bool IsCompatible(IDocumentFile documentFile)
    {
      documentFile.AssertNotNull(nameof(documentFile));

      // The format check runs first, so CanEditAsync is called only for PDF files. IsCompatible is
      // synchronous, so it blocks the calling thread until the asynchronous check finishes. Any
      // exception from the service surfaces directly from GetResult rather than wrapped in an
      // AggregateException.
      return documentFile.FileFormat == FileFormatType.Pdf &&
             _pdfEditorService.CanEditAsync(documentFile.FilePath).GetAwaiter().GetResult();
    }

    /// <inheritdoc />
    public IDocumentAction Create()
    {
      return _factory();
    }
  }
}
