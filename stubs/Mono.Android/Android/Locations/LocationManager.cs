// Stands in for Android.Locations.LocationManager: the host has no location provider turned on.
namespace Android.Locations
{
    public partial class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        public bool IsProviderEnabled(string provider) => false;
    }
}
