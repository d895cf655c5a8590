/*
 * Runs a supplied cancellable work delegate as a background task through Shiny's job manager,
 * which is resolved from the current Shiny host on each call, always under one fixed task name.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApplicationService.Contract.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Shiny;
using Shiny.Hosting;
using Shiny.Jobs;

namespace ApplicationService.Android.Tasks;


public class ShinyBackgroundTaskServiceAdapter : IBackgroundTaskService
{
  private const string _taskName = "backgroundTask";

  public void RunTask(Func<CancellationToken, Task> taskFactory)
  {
    Host.Current.Services.GetService<IJobManager>().RunTask(_taskName, taskFactory);
  }
}
