/*
 * Serves a thumbnail stream for a resource instead of the full file. It reuses a stored thumbnail
 * when the thumbnail service can generate one and already holds it. Otherwise it downloads the
 * resource through the base view model and has the service generate a thumbnail from that stream.
 * The options given at construction go to every service call and also set the reported file
 * format.
 */
using Business.Contract.Model.Resource;
using Common.Contract;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Resource;
using ReactiveUI;
using System.IO;
using System.Threading.Tasks;

namespace Presentation.ViewModel.Resource
{
    public partial class ThumbnailResourceViewModel : ResourceViewModel
    {
        private readonly IResourceThumbnailService _resourceThumbnailService;
        private readonly ThumbnailOptions? _thumbnailOptions;
        public ThumbnailResourceViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IResourcePlaceHolderProvider resourcePlaceHolderProvider,
            IResource resource,
            IResourceThumbnailService resourceThumbnailService,
            bool loadIfNotDownloaded = true,
            ThumbnailOptions? thumbnailOptions = null) :
            base(
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker,
                resourcePlaceHolderProvider,
                resource,
                loadIfNotDownloaded)
        {
            _resourceThumbnailService = resourceThumbnailService;
            _thumbnailOptions = thumbnailOptions;
        }

        /// <summary>
        /// Falls back to Png when no options were given or they carry no format, so null options
        /// report Png.
        /// </summary>
        public override FileFormatType FileFormatType => _thumbnailOptions?.ThumbnailFormatType ?? FileFormatType.Png;

        public override async Task<Stream> LoadResourceAsync()
        {
            var resource = Resource;

            if (_resourceThumbnailService.CanGenerateThumbnail(resource) && _resourceThumbnailService.TryGetExistingThumbnail(resource, out var thumbnail, _thumbnailOptions))
            {
                return thumbnail;
            }

            // Disposed only after the awaited generation finishes, so the service reads it while
            // it is still open.
            using var downloadedResourceStream = await base.LoadResourceAsync();

            return await _resourceThumbnailService.GenerateThumbnailAsync(resource, downloadedResourceStream, _thumbnailOptions);
        }
    }
}
