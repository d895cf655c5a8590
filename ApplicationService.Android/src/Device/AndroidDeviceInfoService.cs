/*
 * Exposes Android device facts to shared code. Locales are read from the Java default locale and
 * the system resource configuration, and the rest from Xamarin.Essentials DeviceInfo. Enum values
 * from Xamarin.Essentials are mapped onto the contract enums, and any value not matched becomes
 * Unknown. Each property queries the platform again on every access; nothing is cached.
 */
using System.Collections.Generic;
using System.Globalization;
using ApplicationService.Android.Extension;
using ApplicationService.Contract.Device;
using Xamarin.Essentials;

namespace ApplicationService.Android.Device
{
    public class AndroidDeviceInfoService : IDeviceInfoService
    {
        public Contract.Device.Platform Platform => Contract.Device.Platform.Android;

        public CultureInfo CurrentCultureInfo => Java.Util.Locale.Default.ToCultureInfo();

        /// <summary>
        /// The getter is an iterator, so locales are read lazily in the system's preference order.
        /// Enumerating twice queries the configuration twice.
        /// </summary>
        public IEnumerable<CultureInfo> PreferedCultureInfos
        {
            get
            {
                var localesList = AndroidX.Core.OS.ConfigurationCompat.GetLocales(global::Android.Content.Res.Resources.System.Configuration);
                for (var i = 0; i < localesList.Size(); i++)
                {
                    yield return localesList.Get(i).ToCultureInfo();
                }
            }
        }

        public Contract.Device.Idiom Idiom
        {
            get
            {
                // Only Tablet and Phone are mapped; any other Xamarin.Essentials idiom, such as
                // Desktop, TV or Watch, becomes Unknown.
                var idiom = Xamarin.Essentials.DeviceInfo.Idiom;
                if (idiom == DeviceIdiom.Tablet)
                {
                    return Contract.Device.Idiom.Tablet;
                }

                if (idiom == DeviceIdiom.Phone)
                {
                    return Contract.Device.Idiom.Phone;
                }

                return Contract.Device.Idiom.Unknown;
            }
        }

        public string Model => Xamarin.Essentials.DeviceInfo.Model;

        public string Manufacturer => Xamarin.Essentials.DeviceInfo.Manufacturer;

        public string Name => Xamarin.Essentials.DeviceInfo.Name;

        public string OsVersion => Xamarin.Essentials.DeviceInfo.VersionString;

        public Contract.Device.DeviceType Type
        {
            get
            {
                switch (Xamarin.Essentials.DeviceInfo.DeviceType)
                {
                    case Xamarin.Essentials.DeviceType.Virtual:
                        return Contract.Device.DeviceType.Virtual;
                    case Xamarin.Essentials.DeviceType.Physical:
                        return Contract.Device.DeviceType.Physical;
                    default:
                        return Contract.Device.DeviceType.Unknown;
                }
            }
        }
    }
}
