// Stands in for Android.OS.Environment. The app's data folder (what Android keeps under /data/data/<package>)
// is the folder that the PROGRAM_DATA_DIR environment variable names, else "Program" under the temp folder;
// Context.FilesDir, CacheDir, GetExternalFilesDir and the shared preferences lie under it.
namespace Android.OS
{
    public static partial class Environment
    {
        /// <summary>
        /// The environment variable naming the app's data folder.
        /// </summary>
        public const string DataFolderVariable = "PROGRAM_DATA_DIR";

        public const string DirectoryDownloads = "Download";
        public const string DirectoryPictures = "Pictures";
        public const string DirectoryDocuments = "Documents";
        public const string DirectoryMovies = "Movies";

        /// <summary>
        /// The app's data folder, made on first use.
        /// </summary>
        public static Java.IO.File DataDirectory
        {
            get
            {
                var path = System.Environment.GetEnvironmentVariable(DataFolderVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Program");
                }
                System.IO.Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }

        public static Java.IO.File ExternalStorageDirectory => Folder("external");

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => Folder(System.IO.Path.Combine("external", type ?? string.Empty));

        internal static Java.IO.File Folder(string name)
        {
            var folder = new Java.IO.File(DataDirectory, name);
            System.IO.Directory.CreateDirectory(folder.Path);
            return folder;
        }
    }
}
