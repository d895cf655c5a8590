namespace Presentation.ViewModel.LinkField.Add.Document.Action
{
    /// <summary>
    /// A document action tells what can be done when saving the linked document.
    /// </summary>
    public interface IDocumentAction
    {
        /// <summary>
        /// Name shown to the user for this action.
        /// </summary>
        string ActionName { get; }
    }
}
