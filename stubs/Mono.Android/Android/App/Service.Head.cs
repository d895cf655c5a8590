// Stands in for the lifecycle of Android.App.Service the head's services override, binding to a service, and
// Android.OS's Binder and Process: a service runs when whoever plays the platform calls it; a bind request is
// kept and nothing is started.
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public abstract partial class Service
    {
        public Notification ForegroundNotification { get; private set; }

        public bool IsStopped { get; private set; }

        public virtual void OnCreate()
        {
        }

        public virtual IBinder OnBind(Intent intent) => null;

        public virtual bool OnUnbind(Intent intent) => false;

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public virtual void OnTaskRemoved(Intent rootIntent)
        {
        }

        public virtual void OnDestroy()
        {
        }

        public void StartForeground(int id, Notification notification) => ForegroundNotification = notification;

        public void StopForeground(StopForegroundFlags flags) => ForegroundNotification = null;

        public void StopForeground(bool removeNotification) => ForegroundNotification = null;

        public void StopSelf() => IsStopped = true;
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1,
        RedeliverIntent = 3
    }

    [System.Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2
    }

    public enum StopForegroundFlags
    {
        Remove = 1,
        Detach = 2
    }
}

namespace Android.Content
{
    public partial interface IServiceConnection
    {
        void OnServiceConnected(ComponentName name, IBinder service);

        void OnServiceDisconnected(ComponentName name);
    }

    [System.Flags]
    public enum Bind
    {
        AutoCreate = 1,
        Important = 64
    }

    public partial class Context
    {
        /// <summary>
        /// The connections bound and not unbound, with the intent of the service they asked for.
        /// </summary>
        public IDictionary<IServiceConnection, Intent> BoundServices { get; } = new Dictionary<IServiceConnection, Intent>();

        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags)
        {
            BoundServices[conn] = service;
            return true;
        }

        public virtual void UnbindService(IServiceConnection conn) => BoundServices.Remove(conn);
    }
}

namespace Android.OS
{
    public partial interface IBinder
    {
    }

    public partial class Binder : Java.Lang.Object, IBinder
    {
    }

    public static partial class Process
    {
        public static int MyPid() => System.Environment.ProcessId;

        /// <summary>
        /// Ends this process, as Android does with the app's.
        /// </summary>
        public static void KillProcess(int pid)
        {
            if (pid == MyPid())
            {
                System.Environment.Exit(0);
            }
        }
    }
}
