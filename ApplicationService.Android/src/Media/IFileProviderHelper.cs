/*
 * Declares lookups of a content Uri for a shared file and of the internal shared-file folder.
 */
using System;
using Android.Content;
using Android.Net;
using Java.IO;
using File = Java.IO.File;

namespace ApplicationService.Android.Media
{
    public interface IFileProviderHelper
    {
        global::Android.Net.Uri GetUriForFile(Context context, global::Java.IO.File sharedFile);

        global::Java.IO.File GetInternalSharedFileFolder(Context context);
    }
}
