// Stands in for NativeMedia's MediaGallery: the device gallery is the public Pictures (or Movies)
// folder of the Android stand-in, under the app's data folder.
using System.IO;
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
        public static Task SaveAsync(MediaFileType type, byte[] data, string fileName)
        {
            File.WriteAllBytes(Path.Combine(Folder(type), fileName), data);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Saves the file at the path to the gallery.
        /// </summary>
        public static Task SaveAsync(MediaFileType type, string filePath)
        {
            File.Copy(filePath, Path.Combine(Folder(type), Path.GetFileName(filePath)), true);
            return Task.CompletedTask;
        }

        private static string Folder(MediaFileType type) =>
            Android.OS.Environment.GetExternalStoragePublicDirectory(type == MediaFileType.Video
                ? Android.OS.Environment.DirectoryMovies
                : Android.OS.Environment.DirectoryPictures).Path;
    }
}
