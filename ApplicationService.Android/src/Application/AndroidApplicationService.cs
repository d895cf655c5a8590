/*
 * Reports the running Android package's identity and version, and opens URLs through Android
 * intents, all through the context given at construction. Version name and build code come from
 * the package's own PackageInfo, which is looked up afresh on each access. Mailto and tel URLs get
 * their own send and call intents, and any other URL is opened for viewing.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.Application;
using ContextExtensions = ApplicationService.Android.Extension.ContextExtensions;

namespace ApplicationService.Android.Application;

public class AndroidApplicationService : IApplicationService
{
    private readonly global::Android.Content.Context _context;

    public AndroidApplicationService(global::Android.Content.Context context)
    {
        _context = context;
    }

    public string ApplicationId => _context.PackageName!;

    public string ApplicationVersion => PackageInfo!.VersionName!;

    public string ApplicationBuildCode
    {
        get
        {
            // Below API 28 only the int VersionCode exists. From API 28 the long LongVersionCode
            // is read, so build codes beyond the int range are reported in full there.
            if ((int)global::Android.OS.Build.VERSION.SdkInt < (int)global::Android.OS.BuildVersionCodes.Pie)
                return PackageInfo!.VersionCode.ToString();

            return PackageInfo!.LongVersionCode.ToString();
        }
    }

    /// <summary>
    /// Null when the package manager cannot find this package, and the version getters then
    /// dereference null and throw NullReferenceException.
    /// </summary>
    private global::Android.Content.PM.PackageInfo? PackageInfo
    {
        get
        {
            try
            {
                return _context.PackageManager.GetPackageInfo(_context.PackageName, 0);
            }
            catch (global::Android.Content.PM.PackageManager.NameNotFoundException) { }

            return null;
        }
    }

    public Task<bool> OpenUrlAsync(string url)
    {
        global::Android.Content.Intent intent;
        // For "mailto:x" the prefix is removed and "x" is put in ExtraEmail on a plain-text send
        // intent.
        if (url.StartsWith("mailto:"))
        {
            var emailAddress = url.Replace("mailto:", "");
            intent = new global::Android.Content.Intent(global::Android.Content.Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(global::Android.Content.Intent.ExtraEmail, new string[] { emailAddress });
        }
        else if (url.StartsWith("tel:"))
        {
            var phoneNumber = url.Replace("tel:", "");
            intent = new global::Android.Content.Intent(global::Android.Content.Intent.ActionCall, global::Android.Net.Uri.Parse("tel:" + phoneNumber));
            intent.PutExtra(global::Android.Content.Intent.ExtraPhoneNumber, phoneNumber);
        }
        else
        {
            intent = new global::Android.Content.Intent(global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse(url));
        }

        // When no installed activity can handle the intent, false is returned and nothing is
        // started.
        if (intent.ResolveActivity(_context.PackageManager) == null)
        {
            return Task.FromResult(false);
        }

        _context.StartActivity(intent);
        return Task.FromResult(true);
    }
}
