namespace Business.Contract.Model.Authentication
{
    /// <summary>
    /// Model for a device registration state.
    /// </summary>
    public interface IDeviceRegistrationState
    {
        /// <summary>
        /// Gets a value indicating whether the device is registered.
        /// </summary>
        bool IsRegistered { get; }

        /// <summary>
        /// Gets the device registration identifier.
        /// </summary>
        string RegistrationId { get; }
    }
}
