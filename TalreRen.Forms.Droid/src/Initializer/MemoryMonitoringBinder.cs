/*
 * Binder returned by MemoryMonitoringService.OnBind; it carries the service instance so a bound
 * connection can call the service directly in-process.
 */
using Android.OS;

namespace TalreRen.Forms.Droid.Initializer
{
    public class MemoryMonitoringBinder : Binder
    {
        /// <summary>
        /// Memory monitoring service instance
        /// </summary>
        public MemoryMonitoringService Service { get; private set; }

        public MemoryMonitoringBinder(MemoryMonitoringService service)
        {
            Service = service;
        }
    }
}
