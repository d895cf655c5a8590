using Common.Extension;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Action;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using System;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Factory
{
  /// <summary>
  /// <see cref="IDocumentActionFactory" /> that creates <see cref="ImageMarkupUserInteractionDocumentAction" />.
  /// </summary>
  public class ImageMarkupDocumentActionFactory : IDocumentActionFactory
  {
    private readonly Func<ImageMarkupUserInteractionDocumentAction> _factory;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageMarkupDocumentActionFactory" /> class.
    /// </summary>
    /// <param name="factory"><see cref="ImageMarkupUserInteractionDocumentAction" />.</param>
    public ImageMarkupDocumentActionFactory(Func<ImageMarkupUserInteractionDocumentAction> factory)
    {
      factory.AssertNotNull(nameof(factory));

      _factory = factory;
    }

    /// <inheritdoc />
    public bool IsCompatible(IDocumentFile documentFile)
    {
      // A null file throws here rather than counting as incompatible.
      documentFile.AssertNotNull(nameof(documentFile));

      // Every image format qualifies, Adaptable included; the action checks editability again
      // itself and throws when the editor refuses the file.
      return documentFile.FileFormat.IsImage();
    }

    /// <inheritdoc />
    public IDocumentAction Create()
    {
      // A new markup action per call.
      return _factory();
    }
  }
}
