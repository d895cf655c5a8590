/*
 * Returns the actions that apply to a document file: each registered factory is asked whether it
 * fits the file, and only the ones that fit create an action.
 */
using Common.Extension;
using System.Collections.Generic;
using System.Linq;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction
{
    public class DocumentActionProvider : IDocumentActionProvider
    {
        private readonly IList<IDocumentActionFactory> _documentActionFactories;

        public DocumentActionProvider(IEnumerable<IDocumentActionFactory> documentActionFactories)
        {
            documentActionFactories.AssertNotNull(nameof(documentActionFactories));

            // Copied to a list once, so the injected sequence is enumerated only at construction.
            _documentActionFactories = documentActionFactories.ToList();
        }

        public IEnumerable<IDocumentAction> GetDocumentActions(IDocumentFile documentFile)
        {
            // Builds new action instances on every call, in factory registration order; ToList
            // makes Create run once per compatible factory.
            return _documentActionFactories
                .Where(f => f.IsCompatible(documentFile))
                .Select(f => f.Create())
                .ToList();
        }
    }
}
