// Stands in for AndroidX.Core.OS's locale helpers: a configuration's locales are the host's culture.
namespace AndroidX.Core.OS
{
    public partial class ConfigurationCompat : Java.Lang.Object
    {
        /// <summary>
        /// Only the configuration's single Locale is listed, where AndroidX returns its whole
        /// locale list on API 24 and up.
        /// </summary>
        public static LocaleListCompat GetLocales(Android.Content.Res.Configuration configuration) => new LocaleListCompat(configuration.Locale);
    }

    public sealed partial class LocaleListCompat : Java.Lang.Object
    {
        private readonly Java.Util.Locale[] _locales;

        internal LocaleListCompat(params Java.Util.Locale[] locales)
        {
            _locales = locales;
        }

        public int Size() => _locales.Length;

        public Java.Util.Locale Get(int index) => _locales[index];
    }
}
