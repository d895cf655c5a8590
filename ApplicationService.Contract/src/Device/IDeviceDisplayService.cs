/*
 * Contract for keeping the screen awake and for reading the orientation, either once or as an
 * observable sequence.
 */
using Common;
using System;

namespace ApplicationService.Contract.Device
{
    public interface IDeviceDisplayService
    {
        bool KeepScreenOn { get; set; }

        DisplayOrientation GetCurrentOrientation();

        IObservable<DisplayOrientation> ObserveCurrentOrientation();
    }
}
