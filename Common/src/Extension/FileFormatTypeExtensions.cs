using Common.Contract;

namespace Common.Extension
{
    /// <summary>
    ///     Contains <see cref="FileFormatType" /> extensions
    /// </summary>
    public static class FileFormatTypeExtensions
    {
        /// <summary>
        ///     Determines whether the given file format is an audio or video format
        /// </summary>
        /// <param name="fileFormatType">To be examined file format</param>
        /// <returns>Returns true if the file format is an audio- or video format, otherwise false</returns>
        public static bool IsAudioVisual(this FileFormatType fileFormatType)
            => fileFormatType.IsAudio() || fileFormatType.IsVideo();

        /// <summary>
        ///     Determines whether the given file format is an image format
        /// </summary>
        /// <param name="fileFormatType">To be examined file format</param>
        /// <returns>Returns true if the file format is an image format, otherwise false</returns>
        public static bool IsImage(this FileFormatType fileFormatType) =>
            fileFormatType == FileFormatType.Bmp || fileFormatType == FileFormatType.Png ||
            fileFormatType == FileFormatType.Jpg || fileFormatType == FileFormatType.Tif ||
            fileFormatType == FileFormatType.Gif;

        /// <summary>
        ///     Determines whether the given file format is a video format
        /// </summary>
        /// <param name="fileFormatType">To be examined file format</param>
        /// <returns>Returns true if the file format is a video format, otherwise false</returns>
        public static bool IsVideo(this FileFormatType fileFormatType) =>
            fileFormatType == FileFormatType.Avi ||
            fileFormatType == FileFormatType.Mpg ||
            fileFormatType == FileFormatType.Mp4 || fileFormatType == FileFormatType.M4V ||
            fileFormatType == FileFormatType.Flv || fileFormatType == FileFormatType.WebM;

        /// <summary>
        ///     Determines whether the given file format is a audio format
        /// </summary>
        /// <param name="fileFormatType">To be examined file format</param>
        /// <returns>Returns true if the file format is a audio format, otherwise false</returns>
        public static bool IsAudio(this FileFormatType fileFormatType) =>
            fileFormatType == FileFormatType.Mp3 || fileFormatType == FileFormatType.Wav ||
            fileFormatType == FileFormatType.M4A;
    }
}
