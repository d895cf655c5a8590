/*
 * Vibrates the device through Xamarin.Essentials, using the library's default length when no
 * duration is given. Otherwise it passes the duration in milliseconds, e.g. 1.5 seconds becomes
 * 1500.
 */
using System;
using ApplicationService.Contract.Device;
using Xamarin.Essentials;

namespace ApplicationService.Android.Device
{
    public class AndroidVibrationService : IVibrationService
    {
        #region IVibrationService implementation

        public void Vibrate(TimeSpan? duration = null)
        {
            if (duration is null)
            {
                Xamarin.Essentials.Vibration.Vibrate();
            } 
            else
            {
                Xamarin.Essentials.Vibration.Vibrate(duration.Value.TotalMilliseconds);
            }
        }

        #endregion
    }
}
