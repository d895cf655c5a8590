// Stands in for Xamarin.Essentials' Vibration: the host does not vibrate.
namespace Xamarin.Essentials
{
    public static partial class Vibration
    {
        public static void Vibrate()
        {
        }

        public static void Vibrate(double duration)
        {
        }
    }
}
