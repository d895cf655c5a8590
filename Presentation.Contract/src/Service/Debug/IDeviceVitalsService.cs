namespace Presentation.Contract.Service.Debug
{
    /// <summary>
    /// This interface declares methods for device vitals.
    /// </summary>
    public interface IDeviceVitalsService
    {
        /// <summary>
        /// Show device vitals(eg. CPU etc.)
        /// </summary>
        void ShowDeviceVitals(DeviceVitals deviceVitals);

        /// <summary>
        /// Hide device vitals(eg. CPU etc.)
        /// </summary>
        void HideDeviceVitals(DeviceVitals deviceVitals);
    }
}
