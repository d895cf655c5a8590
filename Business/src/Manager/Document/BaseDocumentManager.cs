/*
 * Tracks download and persistence status for one document type. A download started through the
 * document service is registered by document Id until its handle first reports a result. Status
 * changes from downloads and deletions go out on one shared subject. GetDocumentStatus merges that
 * subject with a status recomputed from the persister. ObserveDownloadedDocuments re-reads the
 * persisted documents each time a matching status is broadcast. Subclasses supply the lookup that
 * turns persisted ids back into documents.
 */
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Common.Http.Contract;
using Business.Contract.Manager.Document;
using Business.Contract.Model.Document;
using Business.Service.Document;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace Business.Manager.Document
{
	internal abstract class BaseDocumentManager<TDocument> : IDocumentManager<TDocument> where TDocument : class, IDocument
	{
		/// <summary>
		/// Pairs a document with its status so one subject can carry every document, and observers
		/// filter by Id.
		/// </summary>
		private struct StatusWrapper
		{
			public TDocument Document { get; set; }
			public DocumentStatus Status { get; set; }
		}

		private readonly ILogger _logger;
		private readonly IDocumentService _documentService;
		private readonly IDocumentPersister _documentPersister;
		/// <summary>
		/// Holds a handle only from the start of a download until its first non-null Result.
		/// </summary>
		private readonly IDictionary<string, IDownloadHandle> _documentDownloadRegistry;
		/// <summary>
		/// A plain subject replays nothing, so later subscribers miss earlier statuses; both
		/// observing methods add StartWith to get an initial value.
		/// </summary>
		private readonly ISubject<StatusWrapper> _documentStatusSubject;

		protected abstract Task<IReadOnlyList<TDocument>> GetDocumentsFromIdsAsync(IEnumerable<string> ids);

		public BaseDocumentManager(ILogger logger, IDocumentService documentService, IDocumentPersister documentPersister)
		{
			logger.AssertNotNull(nameof(logger));
			documentService.AssertNotNull(nameof(documentService));
			documentPersister.AssertNotNull(nameof(documentPersister));

			_logger = logger;
			_documentService = documentService;
			_documentPersister = documentPersister;
			_documentDownloadRegistry = new ConcurrentDictionary<string, IDownloadHandle>();
			_documentStatusSubject = new Subject<StatusWrapper>();
		}

		protected IDocumentPersister DocumentPersister => _documentPersister;
		protected IDictionary<string, IDownloadHandle> DocumentDownloadRegistry => _documentDownloadRegistry;

		public async Task<IDownloadHandle> DownloadAsync(TDocument document, CancellationToken? cancellationToken = null)
		{
			document.AssertNotNull(nameof(document));

			// A second call for a document that is already downloading returns the existing handle
			// instead of starting another download.
			if (!_documentDownloadRegistry.TryGetValue(document.Id, out IDownloadHandle dlHandle))
			{
				// The writable stream is passed as a factory, not opened here.
				dlHandle = await _documentService.DownloadDocumentAsync(
						document, () => _documentPersister.GetDocumentWritableStream(document), cancellationToken);

				_documentStatusSubject.OnNext(new StatusWrapper
				{
                    Document = document,
					Status = DocumentStatus.DownloadInProgress
				});

				// Registering the handle makes GetDocumentDownloadHandle return it and makes
				// GetDocumentCurrentStatus report DownloadInProgress.
				_documentDownloadRegistry[document.Id] = dlHandle;

				IDisposable handle = null;
				// Waits for the handle to publish a non-null Result (or reads the one it already
				// holds), then unregisters the download and emits the final status.
				handle = Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
							h => ((INotifyPropertyChanged)dlHandle).PropertyChanged += h,
							h => ((INotifyPropertyChanged)dlHandle).PropertyChanged -= h)
						.Where(a => a.EventArgs.PropertyName == nameof(dlHandle.Result))
						.Select(a => (a.Sender as IDownloadHandle).Result)
						.Merge(Observable.Defer(() => Observable.Return(dlHandle.Result)))
						.Where(r => r != null)
						.Take(1)
						.Subscribe(r =>
						{
							// Removed before the status is computed so that a failed download is
							// not reported as DownloadInProgress by GetDocumentCurrentStatus.
							_documentDownloadRegistry.Remove(document.Id);

                            // A failed download falls back to the persisted state: Outdated if an
                            // older copy is stored, otherwise NotDownloaded.
                            _documentStatusSubject.OnNext(new StatusWrapper
							{
                                Document = document,
								Status = r.Success
									? DocumentStatus.Downloaded
									: GetDocumentCurrentStatus(document)
							});

							// The subscription ends itself after the first result, detaching from
							// the handle's PropertyChanged event (Take ends it when the result came
							// while subscribing, before handle is set).
							handle?.Dispose();
						});
			}

			return dlHandle;
		}

		/// <summary>
		/// Returns null when no download is running, including after a download has finished.
		/// </summary>
		public IDownloadHandle GetDocumentDownloadHandle(TDocument document)
		{
			document.AssertNotNull(nameof(document));

			if (_documentDownloadRegistry.TryGetValue(document.Id, out IDownloadHandle value)) return value;
			return null;
		}

        public IObservable<DocumentStatus> GetDocumentStatus(TDocument document)
		{
			document.AssertNotNull(nameof(document));

			// A subscriber first gets the current status, then a recomputed status on each
			// SyncedDate change, plus the statuses broadcast for the same Id. DistinctUntilChanged
			// collapses repeats, so a broadcast Downloaded followed by a recomputed Downloaded
			// yields one value. The document must implement INotifyPropertyChanged, or the cast
			// fails on subscribe.
			return Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
						h => ((INotifyPropertyChanged)document).PropertyChanged += h,
						h => ((INotifyPropertyChanged)document).PropertyChanged -= h)
					.Where(a => a.EventArgs.PropertyName == nameof(document.SyncedDate))
					.Select(_ => Unit.Default)
					.StartWith(Unit.Default)
					.Select(a => GetDocumentCurrentStatus(document))
					.Merge(_documentStatusSubject.Where(w => w.Document.Id == document.Id)
						.Select(w => w.Status))
                    .DistinctUntilChanged();
		}

		public virtual Task<Stream> GetDocumentStreamAsync(TDocument document)
		{
            // The persisted stream is returned synchronously through a completed task.
            if (!_documentPersister.IsPersisted(document))
                throw new Exception($"The document is not downloaded, thus not accessible");

			return Task.FromResult(_documentPersister.GetPersistedDocumentInfo(document).DocumentStream());
		}

        public virtual async Task<bool> DeleteManagedDocument(TDocument document)
		{
			document.AssertNotNull(nameof(document));
			if (!_documentPersister.IsPersisted(document))
				throw new Exception($"The document is not downloaded, thus not deletable");

            // NotDownloaded is broadcast only when the persister reports success; on false,
            // observers hear nothing.
            var result = await _documentPersister.DeletePersistedDocument(document);
            if (result)
            {
                _documentStatusSubject.OnNext(new StatusWrapper { Document = document, Status = DocumentStatus.NotDownloaded });
            }

            return result;
		}

		public IObservable<IEnumerable<TDocument>> ObserveDownloadedDocuments(IEnumerable<FileFormatType> fileFormatTypeFilter = null)
		{
			// A null filter accepts every format.
			bool IsFileTypeRequested(FileFormatType fileFormatType) => fileFormatTypeFilter == null || fileFormatTypeFilter.Contains(fileFormatType);

			return Observable.Defer(() =>
			{
				// Each matching broadcast triggers a fresh lookup of all persisted ids. Switch
				// drops a lookup that is still pending when a newer one starts, so only the latest
				// list is emitted.
				return _documentStatusSubject
						.Where(w => IsFileTypeRequested(w.Document.FileFormat))
						.Select(_ => Unit.Default)
						.StartWith(Unit.Default)
						.Select(_ => GetDocumentsFromIdsAsync(_documentPersister.GetAllPersistedDocumentInfos().Where(i => IsFileTypeRequested(i.FileFormatType)).Select(i => i.DocumentId)).ToObservable())
						.Switch();
			});
		}

        /// <summary>
        /// A persisted copy takes precedence over an active download. For example, a copy synced
        /// earlier than document.SyncedDate gives Outdated, while an equal or later date, or
        /// missing persisted info, gives Downloaded.
        /// </summary>
        protected virtual DocumentStatus GetDocumentCurrentStatus(TDocument document)
		{
            if (this.DocumentPersister.IsPersisted(document))
			{
				var persistedInfo = this.DocumentPersister.GetPersistedDocumentInfo(document);
				if (persistedInfo != null &&
						persistedInfo.DocumentSyncedDate < document.SyncedDate)
					return DocumentStatus.Outdated;

				return DocumentStatus.Downloaded;
			}

			if (this.DocumentDownloadRegistry.ContainsKey(document.Id))
				return DocumentStatus.DownloadInProgress;

			return DocumentStatus.NotDownloaded;
		}
    }
}
