/*
 * Wraps another drawing delegate so that the drawing images it hands out can be shrunk before
 * display. GetDrawingResourceViewModel takes the inner delegate's resource view model and wraps it
 * in the nested DrawingResourceViewModel, together with the current project, the display settings,
 * the image service and the file cache. When that wrapper's resource is loaded, it first gets the
 * stream from the inner view model. It then checks download state, format, known size and
 * settings, and only a downloaded raster image larger than the configured target size is turned
 * into a JPEG copy through the file cache. The wrapper's FileFormatType starts as the inner value
 * and becomes Jpeg once a downsampled or cached copy is returned, so it should be read after
 * loading.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Project;
using Common.Caching.Contract;
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.Drawing;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using Presentation.ViewModel.Resource;
using ApplicationService.Contract.Media;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.ItemViewModel {
    public partial class ImageDownsamplingPlanViewerDrawingViewModelDelegateDecorator : IPlanViewerDrawingViewModelDelegate {
        private readonly ILogger _logger;
        private readonly IPlanViewerDrawingViewModelDelegate _innerDelegate;
        private readonly IErrorTracker _errorTracker;
        private readonly IProjectManager _projectManager;
        private readonly IDrawingDisplaySettingsService _drawingDisplaySettingsService;
        private readonly IFileCache _fileCache;
        private readonly IImageService _imageService;

        public ImageDownsamplingPlanViewerDrawingViewModelDelegateDecorator(
            ILogger logger,
            IPlanViewerDrawingViewModelDelegate innerDelegate,
            IErrorTracker errorTracker,
            IProjectManager projectManager,
            IDrawingDisplaySettingsService drawingDisplaySettingsService,
            IImageService imageService,
            IFileCache fileCache) {
            logger.AssertNotNull(nameof(logger));
            innerDelegate.AssertNotNull(nameof(innerDelegate));
            errorTracker.AssertNotNull(nameof(errorTracker));
            projectManager.AssertNotNull(nameof(projectManager));
            drawingDisplaySettingsService.AssertNotNull(nameof(drawingDisplaySettingsService));
            imageService.AssertNotNull(nameof(imageService));
            fileCache.AssertNotNull(nameof(fileCache));

            _logger = logger;
            _innerDelegate = innerDelegate;
            _errorTracker = errorTracker;
            _projectManager = projectManager;
            _drawingDisplaySettingsService = drawingDisplaySettingsService;
            _imageService = imageService;
            _fileCache = fileCache;
        }

        /// <summary>
        /// The project is read from the project manager at call time, so each wrapper keys its
        /// cache entries to the project that was current when the wrapper was created.
        /// </summary>
        public IDrawingResourceViewModel GetDrawingResourceViewModel(IDrawing drawing) {
            var drawingResourceViewModel = _innerDelegate.GetDrawingResourceViewModel(drawing);
            return new DrawingResourceViewModel(
                _logger,
                _projectManager.CurrentProject,
                _errorTracker,
                drawingResourceViewModel,
                _drawingDisplaySettingsService,
                _imageService,
                _fileCache);
        }

        private partial class DrawingResourceViewModel : IDrawingResourceViewModel {
            private readonly IFileCache _fileCache;
            private readonly ILogger _logger;
            private readonly IProject _project;
            private readonly IErrorTracker _errorTracker;
            private readonly IDrawingResourceViewModel _resourceViewModel;
            private readonly IDrawingDisplaySettingsService _drawingDisplaySettingsService;
            private readonly IImageService _imageService;

            /// <summary>
            /// Unlike the outer constructor, this one does not check its arguments; a null project
            /// is tolerated by GetFileKey.
            /// </summary>
            public DrawingResourceViewModel(
                ILogger logger,
                IProject project,
                IErrorTracker errorTracker,
                IDrawingResourceViewModel resourceViewModel,
                IDrawingDisplaySettingsService drawingDisplaySettingsService,
                IImageService imageService,
                IFileCache fileCache) {
                _imageService = imageService;
                _fileCache = fileCache;
                _logger = logger;
                _project = project;
                _errorTracker = errorTracker;
                _resourceViewModel = resourceViewModel;
                _drawingDisplaySettingsService = drawingDisplaySettingsService;

                // Copied rather than forwarded, so LoadResourceAsync can switch it to Jpeg without
                // changing the inner view model.
                FileFormatType = _resourceViewModel.FileFormatType;
            }

            public Size? DrawingImageSize => _resourceViewModel.DrawingImageSize;
            public bool IsDownloaded => _resourceViewModel.IsDownloaded;
            public FileFormatType FileFormatType { get; private set; }
            /// <summary>
            /// Points at the decorated loader, so callers that use this delegate go through the
            /// downsampling path.
            /// </summary>
            public Func<Task<Stream>> AsyncResourceLoader => LoadResourceAsync;
            public string Id => _resourceViewModel.Id;

            /// <summary>
            /// Every early exit returns the inner stream untouched. Otherwise the result is a JPEG
            /// stream from the cache or from downsampling. If building the key, reading the cache
            /// or downsampling throws, the exception is reported to the error tracker and null is
            /// returned.
            /// </summary>
            public async Task<Stream> LoadResourceAsync() {
                // The inner stream is loaded first even when no downsampling follows, because
                // every early return hands it back as is.
                var imageStream = await _resourceViewModel.LoadResourceAsync();

                if (!IsDownloaded) {
                    _logger.Debug($"Drawing isn't downloaded, so we do not try to downsize it...");
                    return imageStream;
                }

                if (FileFormatType == FileFormatType.Svg || FileFormatType == FileFormatType.Svg) {
                    _logger.Debug($"Provided image is a vectored image. Ignoring this image...");
                    return imageStream;
                }

                // Without a known size, the target comparison below cannot be made.
                if (!DrawingImageSize.HasValue) {
                    _logger.Debug($"Drawing size wasn't evaluated, so impossible to know if downsampling is needed. Ignoring this image...");
                    return imageStream;
                }

                var settings = await _drawingDisplaySettingsService.GetSettingsAsync();
                if (!settings.DownsampleDrawingImage) {
                    return imageStream;
                }

                var drawingDownsampleImageTargetSize = settings.DrawingDownsampleImageTargetSize;
                // Downsampling is skipped only when both sides fit. With a target of 2048, a
                // 1500x1000 image is returned as is, while a 4000x1500 image goes on because its
                // width exceeds the target.
                if (drawingDownsampleImageTargetSize >= DrawingImageSize.Value.Width && drawingDownsampleImageTargetSize >= DrawingImageSize.Value.Height) {
                    _logger.Debug($"Drawing image do not require downsampling. Ignoring this image...");
                    return imageStream;
                }

                // The source stream is disposed when this block exits, whether the result came
                // from the cache, from downsampling or from the error path.
                using (imageStream) {
                    try {
                        // The key combines project, resource and target size, so changing the
                        // target setting creates a separate cache entry instead of reusing an
                        // image of another size.
                        var file = GetFileKey(_project, _resourceViewModel, drawingDownsampleImageTargetSize);

                        if (_fileCache.TryGetValue(file, out var stream)) {
                            _logger.Debug($"Reusing cached file {file}");
                            // Cached entries are reported as JPEG, which matches what the factory
                            // below produces.
                            FileFormatType = FileFormatType.Jpeg;
                            return stream;
                        }

                        return _fileCache.GetOrCreate(file, k => {
                            _logger.Debug($"Downsampling and caching the image to target size {drawingDownsampleImageTargetSize}px...");
                            // The unsigned target setting is cast to int for the image service,
                            // which is asked for JPEG output.
                            var downsampledStream = _imageService.Downsample(imageStream, (int) drawingDownsampleImageTargetSize, FileFormatType.Jpeg, 75);

                            // The image service may return the input stream itself. The source is
                            // disposed here only when a different stream came back, so the result
                            // is never disposed by this step.
                            if (downsampledStream != imageStream) {
                                imageStream.Dispose();
                            }

                            FileFormatType = FileFormatType.Jpeg;
                            return downsampledStream;
                        });
                    } catch (Exception ex) {
                        // Failures are reported and turned into a null result rather than thrown
                        // to the caller.
                        _errorTracker.NotifyAndTrackError(ex);
                        return null;
                    }
                }
            }

            /// <summary>
            /// Only the wrapped view model is disposed; the injected services are left alone.
            /// </summary>
            public void Dispose() {
                _resourceViewModel.Dispose();
            }

            private static string GetFileKey(IProject p, IDrawingResourceViewModel r, uint drawingDownsampleImageTargetSize) {
                // For example, project p1, resource d7 and target 2048 give p1_d7_2048, and a null
                // project gives _d7_2048.
                return $"{p?.Id}_{r.Id}_{drawingDownsampleImageTargetSize}";
            }
        }
    }
}
