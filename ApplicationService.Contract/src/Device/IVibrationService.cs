/*
 * Contract to vibrate the device; the duration is optional and defaults to null.
 */
using System;

namespace ApplicationService.Contract.Device
{
    public interface IVibrationService
    {
        void Vibrate(TimeSpan? duration = null);
    }
}
