using System.Collections.Generic;

namespace Presentation.ViewModel.LinkField.Add.Document.Action
{
    /// <summary>
    /// Provide available document actions to perform.
    /// </summary>
    public interface IDocumentActionProvider
    {
        /// <summary>
        /// Actions may depend on the file, so each file gets its own list.
        /// </summary>
        IEnumerable<IDocumentAction> GetDocumentActions(IDocumentFile documentFile);
    }
}
