using Common.Extension;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Action;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using System;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Factory
{
  /// <summary>
  /// <see cref="IDocumentActionFactory" /> that creates <see cref="DeleteFileUserEnabledOnSavedDocumentAction" />.
  /// </summary>
  public class DeleteFileDocumentActionFactory : IDocumentActionFactory
  {
    /// <summary>
    /// Resolved on every Create call, so each compatible file gets its own action instance rather
    /// than a shared one.
    /// </summary>
    private readonly Func<DeleteFileUserEnabledOnSavedDocumentAction> _factory;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeleteFileDocumentActionFactory" /> class.
    /// </summary>
    /// <param name="factory"><see cref="DeleteFileUserEnabledOnSavedDocumentAction" />.</param>
    public DeleteFileDocumentActionFactory(Func<DeleteFileUserEnabledOnSavedDocumentAction> factory)
    {
      factory.AssertNotNull(nameof(factory));

      _factory = factory;
    }

    /// <inheritdoc />
    public bool IsCompatible(IDocumentFile documentFile)
    {
      // Only files that can delete themselves qualify; the action casts to this type and throws on
      // anything else, so the two checks must stay in step.
      return documentFile is IDeletableDocumentFile;
    }

    /// <inheritdoc />
    public IDocumentAction Create()
    {
      // Returns a fresh action per call; nothing is cached between files.
      return _factory();
    }
  }
}
