// Stands in for Android.Content.PM.PackageManager: no other apps are installed here.
using System.Collections.Generic;
using System.Linq;

namespace Android.Content.PM
{
    public partial class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// The app's own package (the version of the entry assembly); no other package is installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => GetPackageInfo(packageName, (int)flags);

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            if (packageName != Android.App.Application.Context.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            var version = (System.Reflection.Assembly.GetEntryAssembly() ?? typeof(PackageManager).Assembly).GetName().Version ?? new System.Version(1, 0, 0);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionName = $"{version.Major}.{version.Minor}.{System.Math.Max(version.Build, 0)}",
                VersionCode = System.Math.Max(version.Revision, 0) + 1
            };
        }

        /// <summary>
        /// No other app is installed here, so no activity answers an intent.
        /// </summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, int flags) => new List<ResolveInfo>();

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) => QueryIntentActivities(intent, (int)flags);

        public partial class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name)
                : base(name)
            {
            }
        }
    }

    public partial class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public int VersionCode { get; set; }

        public long LongVersionCode => VersionCode;

        /// <summary>
        /// The app asks for every permission the platform names (Android.Manifest.Permission).
        /// </summary>
        public IList<string> RequestedPermissions { get; } = typeof(Android.Manifest.Permission)
            .GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
            .Select(f => (string)f.GetValue(null))
            .ToList();
    }

    [System.Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
        MetaData = 128,
        Permissions = 4096
    }

    public partial class ResolveInfo : Java.Lang.Object
    {
    }

    public partial class ApplicationInfo : Java.Lang.Object
    {
        public Android.OS.BuildVersionCodes TargetSdkVersion { get; set; } = Android.OS.BuildVersionCodes.Tiramisu;
    }
}
