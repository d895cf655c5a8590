using ApplicationService.Contract.File;

namespace ApplicationService.Contract.Media
{
    /// <summary>
    /// A photo picked from the library.
    /// </summary>
    public interface IPickingPhotoResult : IPickingMediaResult
    {
    }

    /// <summary>
    /// A video picked from the library.
    /// </summary>
    public interface IPickingVideoResult : IPickingMediaResult
    {
    }

    /// <summary>
    /// A picked item held in a temp file.
    /// </summary>
    public interface ITempFilePickingMediaResult : IPickingMediaResult, ITempFile
    {
    }

    /// <summary>
    /// A picked photo held in a temp file.
    /// </summary>
    public interface ITempFilePickingPhotoResult : ITempFilePickingMediaResult, IPickingPhotoResult
    {
    }

    /// <summary>
    /// A picked video held in a temp file.
    /// </summary>
    public interface ITempFilePickingVideoResult : ITempFilePickingMediaResult, IPickingVideoResult
    {
    }
}
