/*
 * Lets the user attach one or more documents to a link field. LinkDocumentToFieldAsync shows an
 * option-picker dialog of document sources and reads files from the chosen source. It wraps each
 * file in an IDocumentFile, which is a temporary-file copy or an inbox-backed file, and passes the
 * batch to PreviewAndLinkDocumentsAsync. That method presents a preview modal built by the
 * injected factory. A dismissed dialog, a null source result or a non-Set picker action is
 * reported by throwing TaskCanceledException, so callers must expect that exception as the normal
 * cancel outcome. The nested adapter turns inbox documents into file options that the shared file
 * picker view model can list, filter and return.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Media.ExternalCamera;
using ApplicationService.Contract.Media.ExternalCamera.Enpoint;
using Business.Contract.Manager.Document;
using Business.Contract.Model.Document;
using Common.Contract;
using Common.EnumConverter;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Document;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.Picker.File;
using ReactiveUI;
using Splat;

namespace Presentation.Implementation.Presentation.Service.Item.Field.Link
{
    internal partial class DocumentLinkFieldService : IDocumentLinkFieldService<LinkFieldWrapper>
    {
        private readonly IEventTracker _eventTracker;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IConstantProvider _constantProvider;
        private readonly global::ApplicationService.Contract.Navigation.INavigationService _navigationService;
        private readonly global::ApplicationService.Contract.File.IFileService _fileService;
        private readonly global::ApplicationService.Contract.Dialog.IDialogService _dialogService;
        private readonly global::ApplicationService.Contract.Media.ICameraService _cameraService;
        private readonly global::ApplicationService.Contract.Media.IMediaLibraryService _mediaLibraryService;
        private readonly global::ApplicationService.Contract.File.IFilePickerService _filePickerService;
        private readonly Contract.Service.Document.IDocumentInboxService _documentInboxService;
        private readonly IDocumentScanningService _documentScanningService;
        private readonly IDocumentRepositoryDocumentPickerService _documentRepositoryDocumentPickerService;
        /// <summary>
        /// Used only to read the content stream of a document chosen from the repository picker.
        /// </summary>
        private readonly IDocumentManager<IDocumentFromRepository> _documentManager;
        private readonly IDateTimeFormatter _dateTimeFormatter;
        /// <summary>
        /// Its selected photo-taking endpoint decides whether an external-camera option is offered,
        /// and it supplies that option's title.
        /// </summary>
        private readonly IExternalCameraManager _externalCameraManager;
        /// <summary>
        /// Builds the file picker shown for the inbox source from a live bound option collection
        /// and optional picker options (title and search-text subject).
        /// </summary>
        private readonly Func<ReadOnlyObservableCollection<IFileOptionViewModel>, FilePickerViewModel.FilePickerOptions?, FilePickerViewModel> _filePickerViewModelFactory;
        /// <summary>
        /// Builds the preview modal that receives the target field wrapper and the prepared
        /// document files.
        /// </summary>
        private readonly Func<LinkFieldWrapper, IEnumerable<IDocumentFile>, LinkDocumentListPreviewViewModel> _linkDocumentListPreviewViewModelFactory;
        private readonly global::ApplicationService.Contract.File.IFileThumbnailService _fileThumbnailService;
        private readonly global::ApplicationService.Contract.Media.IImageService _imageService;

        public DocumentLinkFieldService(IEventTracker eventTracker,
            ISchedulerProvider schedulerProvider,
            IConstantProvider constantProvider,
            global::ApplicationService.Contract.Navigation.INavigationService navigationService,
            global::ApplicationService.Contract.File.IFileService fileService,
            global::ApplicationService.Contract.File.IFileThumbnailService fileThumbnailService,
            global::ApplicationService.Contract.Dialog.IDialogService dialogService,
            global::ApplicationService.Contract.Media.ICameraService cameraService,
            global::ApplicationService.Contract.Media.IMediaLibraryService mediaLibraryService,
            global::ApplicationService.Contract.Media.IImageService imageService,
            global::ApplicationService.Contract.File.IFilePickerService filePickerService,
            Contract.Service.Document.IDocumentInboxService documentInboxService,
            IDocumentScanningService documentScanningService,
            IDocumentRepositoryDocumentPickerService documentRepositoryDocumentPickerService,
            IDocumentManager<IDocumentFromRepository> documentManager,
            IDateTimeFormatter dateTimeFormatter,
            IExternalCameraManager externalCameraManager,
            Func<ReadOnlyObservableCollection<IFileOptionViewModel>, FilePickerViewModel.FilePickerOptions?, FilePickerViewModel> filePickerViewModelFactory,
            Func<LinkFieldWrapper, IEnumerable<IDocumentFile>, LinkDocumentListPreviewViewModel> linkDocumentListPreviewViewModelFactory)
        {
            // Every dependency is checked before any field is assigned, so a missing registration
            // fails at construction instead of later inside a dialog branch.
            eventTracker.AssertNotNull(nameof(eventTracker));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            constantProvider.AssertNotNull(nameof(constantProvider));
            navigationService.AssertNotNull(nameof(navigationService));
            fileService.AssertNotNull(nameof(fileService));
            fileThumbnailService.AssertNotNull(nameof(fileThumbnailService));
            dialogService.AssertNotNull(nameof(dialogService));
            cameraService.AssertNotNull(nameof(cameraService));
            mediaLibraryService.AssertNotNull(nameof(mediaLibraryService));
            imageService.AssertNotNull(nameof(imageService));
            filePickerService.AssertNotNull(nameof(filePickerService));
            documentInboxService.AssertNotNull(nameof(documentInboxService));
            documentScanningService.AssertNotNull(nameof(documentScanningService));
            documentRepositoryDocumentPickerService.AssertNotNull(nameof(documentRepositoryDocumentPickerService));
            documentManager.AssertNotNull(nameof(documentManager));
            dateTimeFormatter.AssertNotNull(nameof(dateTimeFormatter));
            externalCameraManager.AssertNotNull(nameof(externalCameraManager));
            filePickerViewModelFactory.AssertNotNull(nameof(filePickerViewModelFactory));
            linkDocumentListPreviewViewModelFactory.AssertNotNull(nameof(linkDocumentListPreviewViewModelFactory));

            _eventTracker = eventTracker;
            _schedulerProvider = schedulerProvider;
            _constantProvider = constantProvider;
            _navigationService = navigationService;
            _fileService = fileService;
            _fileThumbnailService = fileThumbnailService;
            _dialogService = dialogService;
            _cameraService = cameraService;
            _mediaLibraryService = mediaLibraryService;
            _imageService = imageService;
            _filePickerService = filePickerService;
            _documentInboxService = documentInboxService;
            _documentScanningService = documentScanningService;
            _documentRepositoryDocumentPickerService = documentRepositoryDocumentPickerService;
            _documentManager = documentManager;
            _dateTimeFormatter = dateTimeFormatter;
            _externalCameraManager = externalCameraManager;
            _filePickerViewModelFactory = filePickerViewModelFactory;
            _linkDocumentListPreviewViewModelFactory = linkDocumentListPreviewViewModelFactory;
        }

        /// <summary>
        /// Runs the whole pick-and-preview flow for a single source per call. The awaited task
        /// completes once the preview modal presentation finishes, or faults with
        /// TaskCanceledException when the user backs out at any step.
        /// </summary>
        public async Task LinkDocumentToFieldAsync(LinkFieldWrapper linkFieldWrapper)
        {
            linkFieldWrapper.AssertNotNull(nameof(linkFieldWrapper));

            // Button ids are matched by literal string in the branches below, so an id renamed
            // here must be renamed in its branch too. List order is display order.
            var dialogButtons = new List<DialogButton>{
                new DialogButton("captureFromCamera")
                {
                    Title = global::Presentation.Resources.i18n.Strings.LinkFieldViewEditDocumentLinkViewModelDocumentSourceDialogCameraOptionTitle,
                    Style = DialogButton.DialogButtonStyle.Normal
                },
                new DialogButton("mediaLibrary")
                {
                    Title = global::Presentation.Resources.i18n.Strings.LinkFieldViewEditDocumentLinkViewModelDocumentSourceDialogMediaLibraryOptionTitle,
                    Style = DialogButton.DialogButtonStyle.Normal
                },
                new DialogButton("pickDocument")
                {
                    Title = global::Presentation.Resources.i18n.Strings.LinkFieldViewEditDocumentLinkViewModelDocumentSourceDialogDocumentPickerOptionTitle,
                    Style = DialogButton.DialogButtonStyle.Normal
                },
                new DialogButton("documentInbox")
                {
                    Title = global::Presentation.Resources.i18n.Strings.LinkFieldViewEditDocumentLinkViewModelDocumentSourceDialogDocumentInboxOptionTitle,
                    Style = DialogButton.DialogButtonStyle.Normal
                },
                new DialogButton("documentRepository")
                {
                    Title = global::Presentation.Resources.i18n.Strings.LinkFieldViewEditDocumentLinkViewModelDocumentSourceDialogDocumentRepositoryOptionTitle,
                    Style = DialogButton.DialogButtonStyle.Normal
                }
            };
            // The external-camera option goes in at index 1, directly after the built-in camera.
            // The list then reads camera, external camera, media library, document picker, inbox,
            // repository. Its title is the selected camera's name, which may be null.
            if (_externalCameraManager.SelectedPhotoTakingEndpointService != null)
            {
                dialogButtons.Insert(1, new DialogButton("captureFromExternalCamera") { Title = _externalCameraManager.SelectedCamera?.Name, Style = DialogButton.DialogButtonStyle.Normal });
            }
            // Scanning is appended last and only on platforms that report support. When both
            // conditionals apply, the dialog has seven options.
            if (_documentScanningService.IsSupported)
            {
                dialogButtons.Add(new DialogButton("scanDocument") { Title = global::Presentation.Resources.i18n.Strings.LinkFieldViewEditDocumentLinkViewModelDocumentSourceDialogScanDocumentsOptionTitle, Style = DialogButton.DialogButtonStyle.Normal });
            }

            // Because the dialog is dismissable, ButtonClicked can be null. The null-conditional
            // checks below then all fail and the final else branch throws TaskCanceledException.
            var dialogResult = await _dialogService.ShowAsync(new DialogConfiguration.Builder()
            {
                Title = global::Presentation.Resources.i18n.Strings.LinkFieldViewEditDocumentLinkViewModelDocumentSourceDialogTitle,
                Type = DialogConfiguration.DialogType.OptionPicker,
                IsDismissable = true,
                Buttons = dialogButtons
            }.Build());

            if(dialogResult.ButtonClicked?.Id == "captureFromCamera")
            {
                _eventTracker.UserEvent("Capturing from the camera");
                // The using declaration disposes the capture result only at the end of this
                // branch, after the preview modal has been awaited. Video recording is capped by
                // the configured maximum duration.
                using var mediaResult = await _cameraService.CaptureMediaAsync(new PhotoCaptureConfiguration.Builder()
                    .Build(),
                    new VideoCaptureConfiguration.Builder()
                    {
                        MaxVideoDuration = _constantProvider.LinkedDocumentMaxVideoDuration
                    }
                    .Build());
                // A null result means the user left the camera without capturing. It is reported
                // the same way as every other cancel path.
                if (mediaResult is null)
                {
                    throw new TaskCanceledException();
                }
                // The file is named from the current local time, so two captures within the same
                // second get the same name.
                var declaredName = DateTime.Now.ToString("yyy_MM_dd-HH_mm_ss");
                var tempDocumentFile = new TempFileDocumentFile(_fileThumbnailService)
                {
                    Name = declaredName
                };
                // Photos are recompressed first. The extension follows the compressed image type,
                // not the captured format.
                if(mediaResult.MediaType == MediaType.Image)
                {
                    var compressedImageResult = _imageService.AutoCompress(mediaResult.GetStream());
                    await tempDocumentFile.InitWithStreamAsync(_fileService, compressedImageResult.ImageStream, compressedImageResult.ImageType.ToExtension());
                }
                else if (mediaResult.MediaType == MediaType.Video)
                {
                    // Videos are copied unchanged, with the extension taken from the recorded file
                    // format.
                    await tempDocumentFile.InitWithStreamAsync(_fileService, mediaResult.GetStream(), mediaResult.FileFormatType.ToExtension());
                }
                await PreviewAndLinkDocumentsAsync(linkFieldWrapper, tempDocumentFile);
            }
            else if(dialogResult.ButtonClicked?.Id == "captureFromExternalCamera")
            {
                _eventTracker.UserEvent($"Capturing from external camera '{_externalCameraManager.SelectedCamera?.Name}'");
                // The endpoint is read again because the selection may have changed while the
                // dialog was open. If it is gone, the method returns quietly instead of signalling
                // cancellation.
                var photoTakingService = _externalCameraManager.SelectedPhotoTakingEndpointService;
                if (photoTakingService is null)
                {
                    return;
                }
                using var mediaResult = await photoTakingService.TakePictureAsync();
                if (mediaResult is null)
                {
                    throw new TaskCanceledException();
                }
                var declaredName = DateTime.Now.ToString("yyy_MM_dd-HH_mm_ss");
                var tempDocumentFile = new TempFileDocumentFile(_fileThumbnailService)
                {
                    Name = declaredName
                };
                // Unlike the built-in camera result, this stream is obtained asynchronously before
                // being copied into the temporary file.
                var stream = await mediaResult.GetStreamAsync();
                await tempDocumentFile.InitWithStreamAsync(_fileService, stream, mediaResult.FileFormatType.ToExtension());
                await PreviewAndLinkDocumentsAsync(linkFieldWrapper, tempDocumentFile);
            }
            else if (dialogResult.ButtonClicked?.Id == "mediaLibrary")
            {
                _eventTracker.UserEvent("Picking media from the library");
                // Both images and videos may be picked. Unlike the camera branch, images are not
                // recompressed here.
                var mediaPickingConfigurationBuilder = new MediaPickingConfiguration.Builder()
                    .WithMediaType(MediaType.Image)
                    .WithMediaType(MediaType.Video);
                // A selection limit is applied only when one is configured. Otherwise the picker's
                // own default applies.
                if (_constantProvider.LinkedDocumentMaxFileSelection.HasValue)
                {
                    mediaPickingConfigurationBuilder.WithSelectionLimit(_constantProvider.LinkedDocumentMaxFileSelection.Value);
                }
                var mediaResults = await _mediaLibraryService.PickMediaAsync(mediaPickingConfigurationBuilder.Build());
                if (mediaResults is null)
                {
                    throw new TaskCanceledException();
                }
                // One handle disposes every picked media result when this branch ends, after all
                // copies and the preview have completed.
                using var mediaResultsDisposeHandle = mediaResults.CreateDisposeAllHandle();
                var documentFiles = new List<IDocumentFile>();
                foreach (var mediaResult in mediaResults)
                {
                    var tempDocumentFile = new TempFileDocumentFile(_fileThumbnailService)
                    {
                        Name = mediaResult.Name
                    };
                    // The extension is taken from the media item's name, which is also used
                    // unchanged as the display name.
                    await tempDocumentFile.InitWithStreamAsync(_fileService, mediaResult.GetStream(), Path.GetExtension(mediaResult.Name));
                    documentFiles.Add(tempDocumentFile);
                }
                await PreviewAndLinkDocumentsAsync(linkFieldWrapper, documentFiles.ToArray());
            }
            else if (dialogResult.ButtonClicked?.Id == "pickDocument")
            {
                _eventTracker.UserEvent("Picking document");
                // Multi-selection is enabled, so several files can come back and are all previewed
                // together in one modal.
                var fileResults = await _filePickerService.PickFilesAsync(new FilePickerConfiguration.Builder()
                    .WithTitle(global::Presentation.Resources.i18n.Strings.LinkFieldViewEditDocumentLinkViewModelDocumentPickerTitle)
                    .WithMultiSelection(true)
                    .Build());
                if (fileResults is null)
                {
                    throw new TaskCanceledException();
                }
                var documentFiles = new List<IDocumentFile>();
                foreach (var fileResult in fileResults)
                {
                    // The display name drops the extension. For a path ending in report.pdf, the
                    // name is report and the extension passed on is .pdf.
                    var tempDocumentFile = new TempFileDocumentFile(_fileThumbnailService)
                    {
                        Name = Path.GetFileNameWithoutExtension(fileResult.Path)
                    };
                    var stream = await fileResult.OpenReadAsync();
                    await tempDocumentFile.InitWithStreamAsync(_fileService, stream, Path.GetExtension(fileResult.Path));
                    documentFiles.Add(tempDocumentFile);
                }
                await PreviewAndLinkDocumentsAsync(linkFieldWrapper, documentFiles.ToArray());
            }
            else if (dialogResult.ButtonClicked?.Id == "documentInbox")
            {
                _eventTracker.UserEvent("Picking document from Inbox");
                // The subject starts empty so the first filter pass keeps every document. The
                // picker receives this subject through its options and pushes the user's search
                // text into it.
                var searchText = new BehaviorSubject<string>(string.Empty);
                // DynamicData pipeline: each inbox document becomes an adapter, then a
                // case-insensitive substring match on the name filters it (text inv keeps
                // Invoice.pdf). Changes are marshalled to the main thread and bound into the
                // collection the picker displays. The subscription lives until this branch ends.
                using var subscription = _documentInboxService.InboxDocuments.Connect()
                    .Transform<Contract.Service.Document.IDocument, IFileOptionViewModel>(f => new DocumentInboxFileOptionAdapter(_dateTimeFormatter, f))
                    .Filter(searchText.Select(t => new Func<IFileOptionViewModel, bool>(vm => string.IsNullOrEmpty(t) || vm.Text.Contains(t, StringComparison.InvariantCultureIgnoreCase))))
                    .ObserveOn(_schedulerProvider.MainThreadScheduler)
                    .Bind(out var fileOptionsReadOnlyObservableCollection)
                    .Subscribe();
                var viewModel = _filePickerViewModelFactory(fileOptionsReadOnlyObservableCollection, FilePickerViewModel.FilePickerOptions.From(global::Presentation.Resources.i18n.Strings.LinkFieldViewEditDocumentLinkViewModelDocumentInboxFilePickerTitle, searchText));
                // The action task is created before the modal is presented, so an action emitted
                // while presentation is still being awaited is not missed.
                var actionTask = viewModel.ActionObservable.Take(1).FirstAsync().ToTask();
                await _navigationService.PresentModalAsync(viewModel);
                var actionResult = await actionTask;
                // Only an explicit Set counts as a selection. Any other action is treated as
                // cancellation.
                if (actionResult.Action != DataInputResultAction.Set)
                {
                    throw new TaskCanceledException();
                }
                // Waits until the picker has actually been hidden, so the preview modal below is
                // not presented while the picker is still on screen.
                await viewModel.WhenAnyValue(x => x.IsShown).Where(x => !x).Take(1).FirstAsync().ToTask();
                var inboxDocuments = actionResult.Value;
                var documentFiles = new List<IDocumentFile>();
                foreach (var inboxDocument in inboxDocuments)
                {
                    // Selected options are the adapters created in the pipeline above, and the
                    // cast recovers the underlying inbox document.
                    var document = (inboxDocument as DocumentInboxFileOptionAdapter).Document;
                    // Unlike the other sources, inbox files are built from the document itself and
                    // also receive the inbox service.
                    var tempDocumentFile = new InboxDocumentFile(_fileThumbnailService, _documentInboxService);
                    await tempDocumentFile.InitWithDocumentAsync(_fileService, document);
                    documentFiles.Add(tempDocumentFile);
                }
                await PreviewAndLinkDocumentsAsync(linkFieldWrapper, documentFiles.ToArray());
            }
            else if (dialogResult.ButtonClicked?.Id == "documentRepository")
            {
                _eventTracker.UserEvent("Picking document from repository");
                // The repository picker returns a single document, and null means the user
                // cancelled.
                var documentFromRepository = await _documentRepositoryDocumentPickerService.PickDocumentAsync();
                if (documentFromRepository is null)
                {
                    throw new TaskCanceledException();
                }
                var tempDocumentFile = new TempFileDocumentFile(_fileThumbnailService)
                {
                    Name = Path.GetFileNameWithoutExtension(documentFromRepository.Name)
                };
                // Content comes from the document manager. The extension comes from the document's
                // file format rather than from its name.
                var stream = await _documentManager.GetDocumentStreamAsync(documentFromRepository);
                await tempDocumentFile.InitWithStreamAsync(_fileService, stream, documentFromRepository.FileFormat.ToExtension());
                await PreviewAndLinkDocumentsAsync(linkFieldWrapper, tempDocumentFile);
            }
            else if (dialogResult.ButtonClicked?.Id == "scanDocument")
            {
                _eventTracker.UserEvent("Scanning documents");
                // The scan result is disposed when this branch ends, after all page streams have
                // been copied and the preview awaited.
                using var result = await _documentScanningService.ScanDocumentAsync(
                    new DocumentScanningConfiguration.Builder()
                    .Build());
                if (result is null)
                {
                    throw new TaskCanceledException();
                }
                // A scan with no pages ends the flow without a preview and without signalling
                // cancellation.
                if(result.Pages.Any() == false)
                {
                    //No images found on the document
                    return;
                }
                var documentFiles = new List<IDocumentFile>();
                // Without a scanner-supplied title, a timestamped Scan_ prefix is used as the base
                // name for every page.
                var declaredDocumentTitle = string.IsNullOrEmpty(result.DocumentTitle)?$"Scan_{DateTime.Now.ToString("yyy_MM_dd-HH_mm_ss")}":result.DocumentTitle;
                // Pages are numbered from 1. A scan titled Receipt with three pages yields
                // Receipt_1, Receipt_2 and Receipt_3, each a separate document file.
                foreach(var (value, i) in result.Pages.Select((value, i) => (value, i)))
                {
                    var tempDocumentFile = new TempFileDocumentFile(_fileThumbnailService)
                    {
                        Name = $"{declaredDocumentTitle}_{i + 1}"
                    };
                    await tempDocumentFile.InitWithStreamAsync(_fileService, value.GetStream(), value.FileFormatType.ToExtension());
                    documentFiles.Add(tempDocumentFile);
                }
                await PreviewAndLinkDocumentsAsync(linkFieldWrapper, documentFiles.ToArray());
            }
            else
            {
                // Reached when the dialog was dismissed or returned an id with no branch above.
                throw new TaskCanceledException();
            }
        }

        /// <summary>
        /// The params array lets single-file sources pass one file directly. Multi-file sources
        /// pass an array built from their list.
        /// </summary>
        private Task PreviewAndLinkDocumentsAsync(LinkFieldWrapper linkFieldWrapper, params IDocumentFile[] documentFiles)
        {
            // An empty batch, for example a media or file pick that returned no items, completes
            // without presenting anything.
            if(documentFiles.Any() == false)
            {
                return Task.CompletedTask;
            }
            // The factory runs inside the lambda, so the preview view model is created only when
            // the navigation service asks for it.
            return _navigationService.PresentModalAsync<LinkDocumentListPreviewViewModel>(() =>
            {
                return _linkDocumentListPreviewViewModelFactory(linkFieldWrapper, documentFiles);
            });
        }

        /// <summary>
        /// Adapts an inbox document to the file-option shape the picker lists. It keeps the
        /// document so the selection can be unwrapped after the picker closes.
        /// </summary>
        private class DocumentInboxFileOptionAdapter : ReactiveObject, IFileOptionViewModel
        {
            private readonly Contract.Service.Document.IDocument _document;
            private readonly IDateTimeFormatter _dateTimeFormatter;

            public DocumentInboxFileOptionAdapter(IDateTimeFormatter dateTimeFormatter, Contract.Service.Document.IDocument document)
            {
                _dateTimeFormatter = dateTimeFormatter;
                _document = document;
            }

            /// <summary>
            /// Id and Text both come from the document name, so two inbox documents with the same
            /// name share an Id. The search filter matches against the same name.
            /// </summary>
            public string Id => _document.Name;

            public string Text => _document.Name;

            public DateTime CreatedDate => _document.CreatedDate;

            /// <summary>
            /// Formatted on every read rather than cached, so it always reflects the formatter's
            /// current output for the stored date.
            /// </summary>
            public string CreatedDateString => _dateTimeFormatter.Format(CreatedDate);

            /// <summary>
            /// An inbox document carries no thumbnail source, so none is offered.
            /// </summary>
            public Func<Task<System.IO.Stream>> AsyncFileThumbnailProvider => null;

            /// <summary>
            /// Internal accessor used by the inbox branch to turn the picked options back into
            /// inbox documents.
            /// </summary>
            internal Contract.Service.Document.IDocument Document => _document;
        }
    }
}
