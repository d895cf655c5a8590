/*
 * Abstract base for image service decorators that forwards each IImageService method unchanged to
 * the wrapped service. Each method is virtual, so a derived class overrides only the operations it
 * changes and inherits plain forwarding for the rest. The wrapped service is fixed at construction
 * and exposed to subclasses through ImageService.
 */
using System.Collections.Generic;
using System.IO;
using ApplicationService.Contract.Media;
using Common.Contract;
using Common.Extension;
using static System.Diagnostics.Debug;

namespace ApplicationService.Media
{
    public abstract class BaseImageServiceDecorator : IImageService
    {
        private readonly IImageService _innerService;

        public BaseImageServiceDecorator(IImageService innerService)
        {
            innerService.AssertNotNull(nameof(innerService));

            _innerService = innerService;
        }

        /// <summary>
        /// Lets an override call the wrapped service directly instead of going back through this
        /// class's own virtual methods.
        /// </summary>
        protected IImageService ImageService => _innerService;

        /// <summary>
        /// The default quality of 75 applies only to calls made through this class type; calls made
        /// through IImageService take that interface's defaults, since C# binds default arguments
        /// at the call site.
        /// </summary>
        public virtual IAutoCompressResult AutoCompress(Stream imageStream, IEnumerable<FileFormatType> fileFormatTypes = null, int quality = 75)
        {
            return _innerService.AutoCompress(imageStream, fileFormatTypes, quality);
        }

        public virtual System.Drawing.Size GetDisplayImageSize(Stream imageStream)
        {
            return _innerService.GetDisplayImageSize(imageStream);
        }

        public virtual System.Drawing.Size GetImageSize(Stream imageStream)
        {
            return _innerService.GetImageSize(imageStream);
        }

        public virtual Stream Rotate(Stream imageStream, double angle, FileFormatType? format = null, int quality = 75)
        {
            return _innerService.Rotate(imageStream, angle, format, quality);
        }

        public virtual Stream ScaleAndFill(Stream imageStream, System.Drawing.Size outputImageSize, System.Drawing.Color? backgroundColor = null, FileFormatType? format = null, int quality = 75)
        {
            return _innerService.ScaleAndFill(imageStream, outputImageSize, backgroundColor, format, quality);
        }

        public virtual Stream Scale(Stream imageStream, System.Drawing.Size limitSize, bool allowLimitSizeRotation = true, bool allowUpsampling = false, FileFormatType? format = null, int quality = 75)
        {
            return _innerService.Scale(imageStream, limitSize, allowLimitSizeRotation, allowUpsampling, format, quality);
        }

        public virtual Stream Downsample(Stream imageStream, int targetMaxPixelSize, FileFormatType? format = null, int quality = 75)
        {
            return _innerService.Downsample(imageStream, targetMaxPixelSize, format, quality);
        }
    }
}
