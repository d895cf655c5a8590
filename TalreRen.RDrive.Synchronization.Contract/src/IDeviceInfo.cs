namespace TalreRen.RDrive.Synchronization.Contract
{
    /// <summary>
    /// Descriptive device details attached to an installation; the values are free-form strings,
    /// not enums.
    /// </summary>
    public interface IDeviceInfo
    {
        /// <summary>
        /// Model of the device. e.g. "iPhone X, iPad"
        /// </summary>
        string Device { get; }

        /// <summary>
        /// Manufacturer of the device. e.g. "Apple"
        /// </summary>
        string Manufacturer { get; }

        /// <summary>
        /// User visible name for the device. e.g. "My iPhone"
        /// </summary>
        string DeviceName { get; }

        /// <summary>
        /// Version of the OS. e.g. "4.0"
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Platform of the device. e.g. "iOS"
        /// </summary>
        string Platform { get; }


        /// <summary>
        /// Has no documented value set, unlike DeviceType below.
        /// </summary>
        string Idiom { get; }

        /// <summary>
        /// Enumerates the type of the device. "Phone" | "Tablet" | "Desktop" | "Unknown"
        /// </summary>
        string DeviceType { get; }
    }
}
