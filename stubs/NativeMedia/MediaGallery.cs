// Stands in for NativeMedia's MediaGallery: there is no device gallery here, so saving to it does
// nothing.
using System.Threading.Tasks;

namespace NativeMedia
{
    public enum MediaFileType
    {
        Image,
        Video
    }

    public static class MediaGallery
    {
        /// <summary>
        /// Saves the bytes to the gallery under the file name.
        /// </summary>
        public static Task SaveAsync(MediaFileType type, byte[] data, string fileName) => Task.CompletedTask;

        /// <summary>
        /// Saves the file at the path to the gallery.
        /// </summary>
        public static Task SaveAsync(MediaFileType type, string filePath) => Task.CompletedTask;
    }
}
