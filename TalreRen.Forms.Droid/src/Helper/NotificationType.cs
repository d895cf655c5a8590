/*
 * Enumerates the kinds of notification the Android app tells apart. Unknown is listed first, so it
 * is value 0 and also the default.
 */
using System;
using System.IO;
using Android.Content;
using AndroidX.Core.Content;
using ApplicationService.Contract;
using File = Java.IO.File;
using Path = System.IO.Path;
using Uri = Android.Net.Uri;

namespace TalreRen.Forms.Droid.Helper
{
    public enum NotificationType
    {
        Unknown,
        ProjectSynchronizationProgressReport,
        PushNotification,
        LocalNotification
    }
}
