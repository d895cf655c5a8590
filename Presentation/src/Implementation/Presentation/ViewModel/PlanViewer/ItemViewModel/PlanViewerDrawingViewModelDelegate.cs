/*
 * Wraps each drawing's image resource in a view model that measures the image's display size while
 * loading it. The factory builds a ResourceViewModel from the drawing's image resource, and the
 * nested class takes it over. Loading defers to that view model, then the image service measures
 * the stream. Seekable streams are measured in place; other streams go through a temp file that is
 * kept until Dispose. DrawingImageSize is set only by LoadResourceAsync, so it stays null until a
 * load completes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using ApplicationService.Contract.File;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Resource;
using Common.Contract;
using Common.Extension;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using Presentation.ViewModel.Resource;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Extension.File;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.ItemViewModel {
    public partial class PlanViewerDrawingViewModelDelegate : IPlanViewerDrawingViewModelDelegate {
        /// <summary>
        /// Used only when a loaded stream cannot seek, to copy it to a temp file.
        /// </summary>
        private readonly IFileService _fileService;
        private readonly IImageService _imageService;

        private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;

        public PlanViewerDrawingViewModelDelegate(
            IFileService fileService,
            IImageService imageService,
            Func<IResource, ResourceViewModel> resourceViewModelFactory) {
            imageService.AssertNotNull(nameof(imageService));
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));

            _fileService = fileService;
            _imageService = imageService;
            _resourceViewModelFactory = resourceViewModelFactory;
        }

        public IDrawingResourceViewModel GetDrawingResourceViewModel(IDrawing drawing) {
            // Each call builds a new ResourceViewModel, which the returned wrapper owns and
            // disposes.
            var drawingResourceViewModel = _resourceViewModelFactory(drawing.DrawingImageResource);
            return new DrawingResourceViewModel(_fileService, _imageService, drawingResourceViewModel);
        }

        private partial class DrawingResourceViewModel : IDrawingResourceViewModel {
            private readonly IFileService _fileService;
            private readonly ResourceViewModel _resourceViewModel;
            /// <summary>
            /// Collects one temp file per load of a stream that cannot seek, so repeated loads keep
            /// adding files until Dispose.
            /// </summary>
            private readonly CompositeDisposable _disposables;
            private readonly IImageService _imageService;

            public DrawingResourceViewModel(
                IFileService fileService,
                IImageService imageService,
                ResourceViewModel resourceViewModel) {
                _fileService = fileService;
                _imageService = imageService;
                _resourceViewModel = resourceViewModel;
                _disposables = new CompositeDisposable();
            }

            public string Id => _resourceViewModel.Resource.Id;
            /// <summary>
            /// Null before the first load finishes, so readers that check it early see no size.
            /// </summary>
            public Size? DrawingImageSize { get; private set; }
            public bool IsDownloaded => _resourceViewModel.IsDownloaded;
            public FileFormatType FileFormatType => _resourceViewModel.FileFormatType;
            public Func<Task<Stream>> AsyncResourceLoader => LoadResourceAsync;

            public async Task<Stream> LoadResourceAsync() {
                var stream = await _resourceViewModel.LoadResourceAsync();
                // Cleared first so a failed measurement does not leave the size from an earlier
                // load.
                DrawingImageSize = null;

                // Measuring reads the stream, so a seekable stream is rewound and returned as is.
                if (stream.CanSeek) {
                    DrawingImageSize = _imageService.GetDisplayImageSize(stream);
                    stream.TrySeekOrigin();

                    return stream;
                }

                // A stream that cannot seek is copied to a temp file: one read to measure and a
                // fresh read to return.
                var tempFileSync = await _fileService.CreateTempFileFromStreamAsync(stream);
                // The temp file lives until Dispose, because the returned stream reads from it.
                var tempFile = tempFileSync.DisposeWith(_disposables);

                using (var tempFileStream = tempFile.OpenRead()) {
                    DrawingImageSize = _imageService.GetDisplayImageSize(tempFileStream);
                }

                // The caller owns this second stream; the measuring stream above is already
                // closed.
                return tempFile.OpenRead();
            }

            /// <summary>
            /// This also releases every temp file gathered by earlier loads, each of which backs a
            /// stream already handed out.
            /// </summary>
            public void Dispose() {
                _resourceViewModel.Dispose();
                _disposables.Dispose();
            }
        }
    }
}
