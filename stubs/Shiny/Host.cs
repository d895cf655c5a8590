// Stands in for Shiny's host and job manager: Host.Current's services give an IJobManager that runs each task at
// once on the thread pool and keeps it while it runs.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Shiny.Hosting
{
    public partial interface IHost
    {
        IServiceProvider Services { get; }
    }

    public static partial class Host
    {
        public static IHost Current { get; set; } = new ShinyHost();
    }
}

namespace Shiny.Jobs
{
    public partial interface IJobManager
    {
        void RunTask(string taskName, Func<CancellationToken, Task> task);
    }
}

namespace Shiny
{
    /// <summary>
    /// The host the app's Shiny start would build: its services are the job manager.
    /// </summary>
    public partial class ShinyHost : Hosting.IHost, IServiceProvider
    {
        private readonly JobManager _jobManager = new JobManager();

        public IServiceProvider Services => this;

        public object GetService(Type serviceType) => serviceType == typeof(Jobs.IJobManager) ? _jobManager : null;

        private sealed class JobManager : Jobs.IJobManager
        {
            private readonly Dictionary<string, Task> _running = new Dictionary<string, Task>();

            public void RunTask(string taskName, Func<CancellationToken, Task> task)
            {
                var run = Task.Run(() => task(CancellationToken.None));
                lock (_running)
                {
                    _running[taskName] = run;
                }
            }
        }
    }
}
