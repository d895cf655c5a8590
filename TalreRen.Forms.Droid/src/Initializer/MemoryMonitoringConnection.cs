/*
 * Tracks the bind state of the memory-monitoring service and relays memory info to it. The
 * initializer polls IsConnected and calls OnMemoryInfo. Nothing is forwarded until Android
 * delivers a MemoryMonitoringBinder.
 */
using Android.Content;
using Android.OS;
using ApplicationService.Contract.Device;
using Java.Lang;

namespace TalreRen.Forms.Droid.Initializer
{
    public class MemoryMonitoringConnection : Object, IServiceConnection, IMemoryInfoListener
    {
        public bool IsConnected { get; private set; }
        public MemoryMonitoringBinder Binder { get; private set; }

        public MemoryMonitoringConnection()
        {
            IsConnected = false;
            Binder = null;
        }

        public void OnMemoryInfo(IMemoryInfo memoryInfo)
        {
            var observer = Binder?.Service as IMemoryInfoListener;
            observer?.OnMemoryInfo(memoryInfo);
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            // A binder of any other type yields null, leaving IsConnected false and making
            // OnMemoryInfo a no-op.
            Binder = service as MemoryMonitoringBinder;
            IsConnected = Binder != null;
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            IsConnected = false;
            Binder = null;
        }
    }
}
