// Stands in for Xamarin.Essentials' DeviceDisplay: one phone-sized screen in portrait (1080 x 2340 pixels at
// density 2.75) that never changes; KeepScreenOn is kept.
using System;

namespace Xamarin.Essentials
{
    public static partial class DeviceDisplay
    {
        /// <summary>
        /// Only stored in this stub; in Essentials, setting it keeps the device screen awake.
        /// </summary>
        public static bool KeepScreenOn { get; set; }

        public static DisplayInfo MainDisplayInfo { get; } =
            new DisplayInfo(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0);

        /// <summary>
        /// Never raised in this stub, unlike Essentials, which raises it when the screen turns or
        /// its metrics change.
        /// </summary>
        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;
    }

    public readonly partial struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
            Rotation = rotation;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }

        public DisplayOrientation Orientation { get; }

        public DisplayRotation Rotation { get; }
    }

    public partial class DisplayInfoChangedEventArgs : EventArgs
    {
        public DisplayInfoChangedEventArgs(DisplayInfo displayInfo)
        {
            DisplayInfo = displayInfo;
        }

        public DisplayInfo DisplayInfo { get; }
    }

    public enum DisplayOrientation
    {
        Unknown = 0,
        Portrait = 1,
        Landscape = 2
    }

    public enum DisplayRotation
    {
        Unknown = 0,
        Rotation0 = 1,
        Rotation90 = 2,
        Rotation180 = 3,
        Rotation270 = 4
    }
}
