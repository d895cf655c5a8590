/*
 * Offers the file preview action for any document whose format is known, creating each action
 * through an injected factory delegate.
 */
using Common.Extension;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Action;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using System;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Factory
{
  /// <summary>
  /// <see cref="IDocumentActionFactory" /> that creates <see cref="FilePreviewUserInteractionDocumentAction" />.
  /// </summary>
  public class FilePreviewDocumentActionFactory : IDocumentActionFactory
  {
    private readonly Func<FilePreviewUserInteractionDocumentAction> _factory;

    /// <summary>
    /// Initializes a new instance of the <see cref="FilePreviewDocumentActionFactory" /> class.
    /// </summary>
    /// <param name="factory"><see cref="FilePreviewUserInteractionDocumentAction" />.</param>
    public FilePreviewDocumentActionFactory(Func<FilePreviewUserInteractionDocumentAction> factory)
    {
      factory.AssertNotNull(nameof(factory));

      _factory = factory;
    }

    /// <inheritdoc />
    public bool IsCompatible(IDocumentFile documentFile)
    {
      documentFile.AssertNotNull(nameof(documentFile));

      // Undefined is the only format excluded; every other FileFormatType value makes the preview
      // available.
      return documentFile.FileFormat != global::Common.Contract.FileFormatType.Undefined;
    }

    /// <inheritdoc />
    public IDocumentAction Create()
    {
      // Each call invokes the delegate, so whether a fresh action comes back depends on how the
      // delegate was supplied.
      return _factory();
    }
  }
}
