/*
 * Exposes the files in one inbox directory as a live observable list of documents and lets callers
 * delete them. On the first read of InboxDocuments, the directory is created if needed, a file
 * observer is started on it and the list is filled. Every later create, move-in or delete event
 * re-lists the whole directory and replaces the list contents. DeleteAsync removes a file and
 * refreshes at once instead of waiting for the observer event.
 */
using Android.OS;
using Android.Runtime;
using ApplicationService.Contract.File;
using Common.Contract;
using Common.Contract.Storage;
using Common.EnumConverter;
using Common.Extension;
using DynamicData;
using Presentation.Contract.Service.Document;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace TalreRen.Forms.Droid.Implementation.Presentation.Service.Document
{
    public class AndroidDocumentInboxService : IDocumentInboxService
    {
        private readonly IFileThumbnailService _fileThumbnailService;
        private readonly string _documentInboxDirPath;
        private readonly Lazy<SourceList<IDocument>> _lazyInboxDocuments;
        /// <summary>
        /// Kept in a field so the started observer stays referenced for the life of this service.
        /// It is assigned inside the lazy factory, not the constructor.
        /// </summary>
        private FileObserver _fileObserver;

        public AndroidDocumentInboxService(IFileThumbnailService fileThumbnailService, string documentInboxDirPath)
        {
            fileThumbnailService.AssertNotNull(nameof(fileThumbnailService));
            documentInboxDirPath.AssertNotNull(nameof(documentInboxDirPath));

            _fileThumbnailService = fileThumbnailService;
            _documentInboxDirPath = documentInboxDirPath;

            _lazyInboxDocuments = new Lazy<SourceList<IDocument>>(() =>
            {
                if (!Directory.Exists(_documentInboxDirPath))
                {
                    Directory.CreateDirectory(_documentInboxDirPath);
                }

                var sourceList = new SourceList<IDocument>();
                // API level 29 added the FileObserver constructor that takes a Java.IO.File. Older
                // devices only have the path-string constructor, which is marked obsolete here.
                if ((int)Build.VERSION.SdkInt < 29)
                {
                    _fileObserver = new LambdaFileObserver(_documentInboxDirPath, (e, p) =>
                    {
                        RefreshInboxDocumentList(sourceList);
                    });
                }
                else
                {
                    _fileObserver = new LambdaFileObserver(new Java.IO.File(_documentInboxDirPath), (e, p) =>
                    {
                        RefreshInboxDocumentList(sourceList);
                    });
                }
                _fileObserver.StartWatching(); // until garbage collected

                // Initial fill. The observer only reports changes after StartWatching, so files
                // already present are picked up here.
                RefreshInboxDocumentList(sourceList);

                return sourceList;
            });
        }

        private class LambdaFileObserver : FileObserver
        {
            /// <summary>
            /// Only additions, moves into the directory and deletions trigger refreshes; writes to
            /// an existing file do not.
            /// </summary>
            private static readonly FileObserverEvents _monitoredEvents = FileObserverEvents.Create | FileObserverEvents.MovedTo | FileObserverEvents.Delete;

            private readonly Action<FileObserverEvents, string> _onEventCallback;

            [Obsolete]
            public LambdaFileObserver(string path, Action<FileObserverEvents, string> onEventCallback) : base(path, _monitoredEvents)
            {
                _onEventCallback = onEventCallback;
            }

            public LambdaFileObserver(Java.IO.File file, Action<FileObserverEvents, string> onEventCallback) : base(file, _monitoredEvents)
            {
                _onEventCallback = onEventCallback;
            }

            public override void OnEvent([GeneratedEnum] FileObserverEvents e, string path)
            {
                // Android calls OnEvent on the observer's own background thread, so the refresh
                // runs there and not on the UI thread.
                _onEventCallback?.Invoke(e, path);
            }
        }

        public IObservableList<IDocument> InboxDocuments => _lazyInboxDocuments.Value;

        /// <summary>
        /// Only documents created by this service carry a file path. Any other IDocument returns
        /// false without touching the disk.
        /// </summary>
        public Task<bool> DeleteAsync(IDocument document)
        {
            if (document is Document androidDocument)
            {
                // File.Delete does not throw when the file is already gone, so deleting the same
                // document twice still returns true.
                File.Delete(androidDocument.FilePath);
                RefreshInboxDocumentList(_lazyInboxDocuments.Value);
                return Task.FromResult(true);
            }
            return Task.FromResult(false);
        }

        private void RefreshInboxDocumentList(SourceList<IDocument> sourceList)
        {
            // Hidden files are excluded. Building each Document reads FileInfo.Length, which
            // throws FileNotFoundException if the file vanished between the listing and the read.
            var files = Directory.GetFiles(_documentInboxDirPath)
                    .Where(p => !new FileInfo(p).Attributes.HasFlag(FileAttributes.Hidden))
                    .Select(p =>
                    {
                        try
                        {
                            return new Document(_fileThumbnailService, p);
                        }
                        catch (FileNotFoundException)
                        {
                            // The file was removed after the listing; skip it.
                            return null;
                        }
                    })
                    .Where(d => d != null)
                    .ToList();

            // Clear and AddRange inside one Edit publish a single change set, so subscribers never
            // see the list empty between the two steps.
            sourceList.Edit(l =>
            {
                l.Clear();
                l.AddRange(files);
            });
        }

        /// <summary>
        /// Snapshot of one inbox file. Name, size and creation time are read once at construction
        /// and do not track later changes.
        /// </summary>
        private class Document : IDocument
        {
            private readonly IFileThumbnailService _fileThumbnailService;
            private readonly string _filePath;

            public Document(IFileThumbnailService fileThumbnailService, string filePath)
            {
                fileThumbnailService.AssertNotNull(nameof(fileThumbnailService));
                filePath.AssertNotNull(nameof(filePath));

                _fileThumbnailService = fileThumbnailService;
                _filePath = filePath;

                Name = Path.GetFileName(_filePath);

                var fileInfo = new FileInfo(_filePath);
                Length = fileInfo.Length;
                CreatedDate = fileInfo.CreationTime;
            }

            public string Name { get; }
            public long Length { get; }
            public DateTime CreatedDate { get; }

            internal string FilePath => _filePath;

            public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(_filePath));
            /// <summary>
            /// The thumbnail format is chosen from the file extension, e.g. a path ending in .pdf
            /// passes ".pdf" to the converter.
            /// </summary>
            public Task<Stream> GetFileThumbnailAsync() => _fileThumbnailService.GenerateThumbnailAsync(_filePath, fileFormatType: FileFormatTypeConverter.FromExtension(Path.GetExtension(_filePath)));
        }
    }
}
