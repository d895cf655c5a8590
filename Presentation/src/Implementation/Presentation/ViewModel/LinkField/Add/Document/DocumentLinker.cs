/*
 * Saves the documents a user previewed and links them to a link field. For each preview, its
 * enabled on-save actions run one after another to produce the final file, its on-saved actions
 * are deferred, and a stream with metadata is collected. The documents are then created one at a
 * time, linked together through the field's controller, and only after that do the deferred
 * on-saved actions run concurrently.
 */
using Business.Contract.Model.Document;
using Business.Contract.Service.Document;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Extension.LinkField;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document
{
    public class DocumentLinker : IDocumentLinker
    {
        private readonly ILogger _logger;
        private readonly ILinkedDocumentService _documentService;

        public DocumentLinker(ILogger logger, ILinkedDocumentService documentService)
        {
            logger.AssertNotNull(nameof(logger));
            documentService.AssertNotNull(nameof(documentService));

            _logger = logger;
            _documentService = documentService;
        }

        public async Task LinkPreviewedDocumentsAsync(LinkFieldWrapper linkFieldWrapper, IEnumerable<LinkDocumentPreviewViewModel> linkDocumentPreviewViewModels)
        {
            linkFieldWrapper.AssertNotNull(nameof(linkFieldWrapper));
            linkDocumentPreviewViewModels.AssertNotNull(nameof(linkDocumentPreviewViewModels));

            List<LinkedDocumentInfo> linkedDocumentsInfo = new List<LinkedDocumentInfo>();
            List<Func<Task>> onSavedDocumentActions = new List<Func<Task>>();

            foreach (LinkDocumentPreviewViewModel vm in linkDocumentPreviewViewModels)
            {
                // Only user-enabled view models can be switched off; every other action view model
                // counts as enabled. This query is lazy and is enumerated twice below.
                IEnumerable<BaseDocumentActionViewModel> enabledActions = vm
                    .DocumentActions
                    .Where(a => (a as UserEnabledDocumentActionViewModel)?.IsEnabled ?? true);

                IEnumerable<IOnSaveDocumentAction> onSaveDocumentActions = enabledActions
                    .Where(a => a.DocumentAction is IOnSaveDocumentAction)
                    .Select(a => a.DocumentAction as IOnSaveDocumentAction);

                IDocumentFile documentFile = vm.IsolationContainer.DocumentFile;
                // Each action receives the file returned by the previous one, so documentFile ends
                // up as the result of the last action.
                foreach (IOnSaveDocumentAction action in onSaveDocumentActions)
                {
                    _logger.Info($"Executing OnSaveAction {action.ActionName} on {documentFile?.Name}");
                    documentFile = await action.PerformActionAsync(documentFile);
                }

                // The lambda captures this iteration's documentFile after the on-save chain, so
                // on-saved actions receive the final file and not the original one.
                onSavedDocumentActions.AddRange(enabledActions
                    .Where(a => a.DocumentAction is IOnSavedDocumentAction)
                    .Select(a => a.DocumentAction as IOnSavedDocumentAction)
                    .Select(a => new Func<Task>(() => a.PerformActionAsync(documentFile))));

                // The stored name is the preview name plus the final file's extension, so
                // "Invoice" and "C:\tmp\scan.pdf" give "Invoice.pdf". The stream is opened here
                // and passed along with the info.
                linkedDocumentsInfo.Add(new LinkedDocumentInfo
                {
                    Name = vm.DocumentName + Path.GetExtension(documentFile.FilePath),
                    DocumentStream = documentFile.GetDocumentStream(),
                    FileFormat = documentFile.FileFormat,
                    FileSize = documentFile.FileLength
                });
            }

            _logger.Info("Creating documents");
            List<ILinkedDocument> createdDocuments = new List<ILinkedDocument>();
            LinkFieldInfo fieldInfo = linkFieldWrapper.ToLinkFieldInfo();
            foreach (LinkedDocumentInfo documentInfo in linkedDocumentsInfo)
            {
                createdDocuments.Add(await _documentService.AddOrUpdateDocumentAsync(fieldInfo, documentInfo));
            }
            
            _logger.Info("Linking documents");
            // Runs only after every document has been created; on-saved actions wait for this
            // step.
            await linkFieldWrapper.LinkFieldController.LinkDocumentsAsync(createdDocuments);

            _logger.Info("Executing OnSavedActions");
            await Task.WhenAll(
            onSavedDocumentActions.Select(a => a())
            .ToArray());
        }
    }
}
