// Stands in for AndroidX.Core.Content.FileProvider: a file's content URI under the provider's authority, the path
// below the data folder (any file is shared here; no provider configuration is read).
namespace AndroidX.Core.Content
{
    public partial class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file)
        {
            var root = Android.OS.Environment.DataDirectory.AbsolutePath;
            var path = System.IO.Path.GetRelativePath(root, file.AbsolutePath).Replace('\\', '/');
            return Android.Net.Uri.Parse($"content://{authority}/{System.Uri.EscapeUriString(path)}");
        }
    }
}
