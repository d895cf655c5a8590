/*
 * Finds folders for files meant to be shared and turns such files into content URIs through the
 * AndroidX FileProvider. The internal folder is a "shared" directory under the app's files
 * directory. The external folder is chosen by SDK level. The provider authority is read once from
 * a string resource.
 */
using Android.App;
using Android.Net;
using Android.OS;
using AndroidX.Core.Content;
using Java.IO;
using ApplicationService.Android.Media;
using Common.Extension.Helper;
using Android;

namespace TalreRen.Forms.Droid.Helper
{
    public class FileProviderHelper : IFileProviderHelper
    {
        /// <summary>
        /// Read once, on first use of the class, through the application context, so that context
        /// must already be available.
        /// </summary>
        private static string _sharedFileProviderAuthority = Application.Context.GetString(Resource.String.file_provider_authority);
        private static FileProviderHelper _instance;

        private FileProviderHelper() { }

        public static FileProviderHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FileProviderHelper();
                }
                return _instance;
            }
        }

        public File GetInternalSharedFileFolder(Android.Content.Context context)
        {
            var folder = new File(context.FilesDir, "shared");
            // The Mkdirs result is ignored; the folder is returned whether or not creation
            // succeeded.
            folder.Mkdirs();
            return folder;
        }

        public File GetExternalSharedFileFolder()
        {
            File folder;

            // https://github.com/dotnet/maui/issues/5243
            if (Build.VERSION.SdkInt < BuildVersionCodes.Q)
            {
                folder = Android.OS.Environment.ExternalStorageDirectory;
                var success = folder.Mkdirs();
                // Below Android 10 (Q), the public storage root is returned only when Mkdirs
                // reports true; otherwise control falls through to the app-specific directory.
                if (success)
                {
                    return folder;
                }
            }

            folder = Application.Context.GetExternalFilesDir(null);
            folder.Mkdirs();
            return folder;
        }

        public Uri GetUriForFile(Android.Content.Context context, File sharedFile)
        {
            // The authority must match a FileProvider declared in the manifest, and the file must
            // lie under a path configured for it; otherwise FileProvider throws
            // IllegalArgumentException.
            return FileProvider.GetUriForFile(context, _sharedFileProviderAuthority, sharedFile);
        }
    }
}
