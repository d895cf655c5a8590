// Stands in for NativeMedia's MediaGallery: the device gallery is the Pictures (or Movies) folder
// under the app's data folder, the one the PROGRAM_DATA_DIR environment variable names, else
// "Program" under the temp folder.
using System;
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

        private static string Folder(MediaFileType type)
        {
            var dataFolder = Environment.GetEnvironmentVariable("PROGRAM_DATA_DIR");
            var folder = Path.Combine(string.IsNullOrEmpty(dataFolder) ? Path.Combine(Path.GetTempPath(), "Program") : dataFolder,
                "external", type == MediaFileType.Video ? "Movies" : "Pictures");
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
