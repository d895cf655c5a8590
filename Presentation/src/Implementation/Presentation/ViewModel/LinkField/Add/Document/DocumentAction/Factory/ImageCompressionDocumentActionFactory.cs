/*
 * Offers the image compression action for image documents in any format except Adaptable,
 * producing each action through an injected delegate.
 */
using Common.Contract;
using Common.Extension;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Action;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using System;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Factory
{
  /// <summary>
  /// <see cref="IDocumentActionFactory" /> that creates <see cref="ImageCompressionUserEnabledOnSaveDocumentAction" />.
  /// </summary>
  public class ImageCompressionDocumentActionFactory : IDocumentActionFactory
  {
    private readonly Func<ImageCompressionUserEnabledOnSaveDocumentAction> _factory;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageCompressionDocumentActionFactory" /> class.
    /// </summary>
    /// <param name="factory"><see cref="ImageCompressionUserEnabledOnSaveDocumentAction" />.</param>
    public ImageCompressionDocumentActionFactory(Func<ImageCompressionUserEnabledOnSaveDocumentAction> factory)
    {
      factory.AssertNotNull(nameof(factory));

      _factory = factory;
    }

    /// <inheritdoc />
    public bool IsCompatible(IDocumentFile documentFile)
    {
      documentFile.AssertNotNull(nameof(documentFile));

      // Both conditions must hold. A format that IsImage reports as an image but that equals
      // Adaptable is rejected. A non-image format fails the first test, and the second is then not
      // evaluated.
      return documentFile.FileFormat.IsImage() && documentFile.FileFormat != FileFormatType.Adaptable;
    }

    /// <inheritdoc />
    public IDocumentAction Create()
    {
      return _factory();
    }
  }
}
