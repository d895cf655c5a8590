// Stands in for Xamarin.Essentials' DeviceInfo and AppInfo: an Android phone, virtual (the host), and the app
// as the entry assembly names it.
using System.Reflection;

namespace Xamarin.Essentials
{
    public static partial class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        public static DeviceType DeviceType => DeviceType.Virtual;

        public static string Model => "Host";

        public static string Manufacturer => "Program";

        public static string Name => System.Environment.MachineName;

        public static string VersionString => "13";
    }

    public static partial class AppInfo
    {
        public static string VersionString
        {
            get
            {
                // The version is taken from the entry assembly (or this one) and cut to three
                // parts, while Essentials reads the installed package's version name.
                var version = (Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly).GetName().Version;
                return version == null ? "1.0.0" : $"{version.Major}.{version.Minor}.{version.Build}";
            }
        }

        /// <summary>
        /// There are no settings screens here.
        /// </summary>
        public static void ShowSettingsUI()
        {
        }
    }

    public readonly partial struct DevicePlatform : System.IEquatable<DevicePlatform>
    {
        private readonly string _platform;

        private DevicePlatform(string platform)
        {
            _platform = platform;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public bool Equals(DevicePlatform other) => _platform == other._platform;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _platform?.GetHashCode() ?? 0;

        public override string ToString() => _platform ?? string.Empty;
    }

    public readonly partial struct DeviceIdiom : System.IEquatable<DeviceIdiom>
    {
        private readonly string _idiom;

        private DeviceIdiom(string idiom)
        {
            _idiom = idiom;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");

        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);

        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);

        public bool Equals(DeviceIdiom other) => _idiom == other._idiom;

        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);

        public override int GetHashCode() => _idiom?.GetHashCode() ?? 0;

        public override string ToString() => _idiom ?? string.Empty;
    }

    public enum DeviceType
    {
        Unknown = 0,
        Physical = 1,
        Virtual = 2
    }
}
