/*
 * Factory for a document action, with a compatibility check. Create takes no file, so callers
 * check IsCompatible for the document file before creating.
 */
namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction
{
    using global::Presentation.ViewModel.LinkField.Add.Document;
    using global::Presentation.ViewModel.LinkField.Add.Document.Action;

    public interface IDocumentActionFactory
    {
        bool IsCompatible(IDocumentFile documentFile);

        IDocumentAction Create();
    }
}
