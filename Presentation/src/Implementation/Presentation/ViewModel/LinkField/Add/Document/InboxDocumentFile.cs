/*
 * Wraps a document from the inbox as a temp-file-backed document file. InitWithDocumentAsync
 * records the document and its name, then passes its read stream and extension to the base
 * initialization. DeleteFileAsync removes that same document through the inbox service.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.File;
using Common.Extension;
using Presentation.Contract.Service.Document;
using Presentation.ViewModel.LinkField.Add.Document;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document {

    public class InboxDocumentFile : TempFileDocumentFile, IDeletableDocumentFile {

		#region Fields

		readonly IDocumentInboxService documentInboxService;
		IDocument document;

		#endregion
		#region Constructor

		public InboxDocumentFile (
			IFileThumbnailService fileThumbnailService,
			IDocumentInboxService documentInboxService)
			: base (fileThumbnailService) {
			this.documentInboxService = documentInboxService.AssertNotNull (nameof (documentInboxService));
		}

		#endregion
		#region Properties

		public IDocument Document => this.document;

		#endregion
		#region Methods

		/// <summary>
		/// Call this before reading Document, since the document field stays null until it runs.
		/// </summary>
		public async Task InitWithDocumentAsync (IFileService fileService, IDocument document) {
			this.document = document.AssertNotNull (nameof (document));
			Name = this.document.Name;
			// The extension comes from the document name, so "scan.pdf" gives ".pdf".
			await InitWithStreamAsync (fileService, await document.OpenReadAsync (), System.IO.Path.GetExtension (document.Name));
		}

		public Task DeleteFileAsync () {
			return this.documentInboxService.DeleteAsync (this.document);
		}

		public override void Dispose () {
		}

		#endregion
	}
}
