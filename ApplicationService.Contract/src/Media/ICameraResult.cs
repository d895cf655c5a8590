namespace ApplicationService.Contract.Media
{
    /// <summary>
    /// A capture from the camera; the subtype tells a photo from a video.
    /// </summary>
    public interface ICameraResult : IMediaResult
    {
    }

    /// <summary>
    /// A photo taken with the camera.
    /// </summary>
    public interface IPhotoCameraResult : ICameraResult
    {
    }

    /// <summary>
    /// A video recorded with the camera.
    /// </summary>
    public interface IVideoCameraResult : ICameraResult
    {
    }
}
