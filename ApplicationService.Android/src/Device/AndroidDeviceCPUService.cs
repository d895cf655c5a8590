/*
 * Reports CPU information as unsupported on Android. IsSupported is false, and GetCPUInfoAsync
 * throws NotSupportedException directly instead of returning a faulted task.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Contract.Device;

namespace ApplicationService.Android.Device
{
    public class AndroidDeviceCPUService : IDeviceCPUService
    {
        #region Properties

        public bool IsSupported => false;

        #endregion

        #region Public methods

        public Task<ICPUInfo> GetCPUInfoAsync()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
