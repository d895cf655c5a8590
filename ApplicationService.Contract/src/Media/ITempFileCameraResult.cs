using ApplicationService.Contract.File;

namespace ApplicationService.Contract.Media
{
    /// <summary>
    /// A camera capture held in a temp file.
    /// </summary>
    public interface ITempFileCameraResult : ICameraResult, ITempFile
    {
    }

    /// <summary>
    /// A photo held in a temp file.
    /// </summary>
    public interface ITempFilePhotoCameraResult : ITempFileCameraResult, IPhotoCameraResult
    {
    }

    /// <summary>
    /// A video held in a temp file.
    /// </summary>
    public interface ITempFileVideoCameraResult : ITempFileCameraResult, IVideoCameraResult
    {
    }
}
