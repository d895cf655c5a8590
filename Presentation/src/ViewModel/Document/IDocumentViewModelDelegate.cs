/*
 * Delegate for a document view model. It streams the DocumentAction values currently offered for a
 * document, and is told asynchronously when that document is selected, downloaded or deleted.
 */
namespace Presentation.ViewModel.Document
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Business.Contract.Model.Document;

    public interface IDocumentViewModelDelegate<TDocument> where TDocument : IDocument
    {
        IObservable<IEnumerable<DocumentAction>> GetAvailableActions(TDocument document);

        Task OnDocumentSelectedAsync(TDocument document);

        Task OnDocumentDownloadedAsync(TDocument document);

        Task OnDocumentDeletedAsync(TDocument document);
    }
}
