/*
 * Samples device CPU usage at a fixed interval and logs a sliding average at a level chosen by
 * configured thresholds. When the service is unsupported Init only logs that fact. Otherwise each
 * tick starts a CPU query, Switch keeps only the latest query's result, and Scan appends each
 * result with its timestamp to one shared queue. SaveAndLogCPUInfoAverage waits until five samples
 * are queued, then logs their average and drops the oldest, so every later log covers the newest
 * five samples.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Device;
using Presentation.Contract.Initializer;
using Presentation.Contract.Provider;
using System.Reactive.Threading.Tasks;
using System.Collections.Concurrent;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class DeviceCPULoggingAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IConstantProvider _constantProvider;
        private readonly IDeviceCPUService _deviceCPUService;

        public DeviceCPULoggingAppInitializer(ILogger logger, IConstantProvider constantProvider, IDeviceCPUService deviceCPUService)
        {
            logger.AssertNotNull(nameof(logger));
            constantProvider.AssertNotNull(nameof(constantProvider));
            deviceCPUService.AssertNotNull(nameof(deviceCPUService));

            _logger = logger;
            _constantProvider = constantProvider;
            _deviceCPUService = deviceCPUService;
        }

        public IDisposable Init()
        {
            if (!_deviceCPUService.IsSupported)
            {
                _logger.Info("CPU service is not supported");
                return Disposable.Empty;
            }

            var disposables = new CompositeDisposable();

            Observable.Interval(_constantProvider.CPUMonitoringProbingInterval)
                      .Select(_ => _deviceCPUService.GetCPUInfoAsync().ToObservable())
                      .Switch()
                      .Scan(new ConcurrentQueue<(ICPUInfo cpuInfo, DateTime timestamp)>(), (queue, cpuInfo) =>
                       {
                           queue.Enqueue((cpuInfo, DateTime.Now));
                           return queue;
                       })
                      .Subscribe(n => SaveAndLogCPUInfoAverage(n))
                      .DisposeWith(disposables);

            return disposables;
        }

        void SaveAndLogCPUInfoAverage(ConcurrentQueue<(ICPUInfo cpuInfo, DateTime timestamp)> cpuInfoQueue)
        {
            // With fewer than five samples nothing is logged and nothing removed, so the queue
            // first fills up to five.
            if (cpuInfoQueue.Count < 5)
            {
                return;
            }

            double cpuUsageAverage = cpuInfoQueue.Average(i => i.cpuInfo.CPUUsage);

            // CPUUsage is treated as a fraction: an average of 0.4237 logs as 42.37%, and anything
            // above 1 is capped at 100%.
            double cpuUsageInPercentage = Math.Min(100, cpuUsageAverage * 100);

            // The thresholds are compared with the unscaled average, and the critical check comes
            // first, so a value above both thresholds logs as Error.
            LogLevel level = cpuUsageAverage switch
            {
                double cpuUsage when cpuUsage > _constantProvider.CPUUsageCritialThreshold => LogLevel.Error,
                double cpuUsage when cpuUsage > _constantProvider.CPUUsageWarningThreshold => LogLevel.Warn,
                _ => LogLevel.Info,
            };

            // Span from the oldest to the newest sample in the window; with a 2 second interval,
            // five samples span about 8 seconds.
            TimeSpan timeFrame = cpuInfoQueue.Last().timestamp - cpuInfoQueue.First().timestamp;

            _logger.Log(level, $"CPU info: [CPU Usage average: {cpuUsageInPercentage:F2}% for the past {timeFrame.Duration().TotalSeconds} seconds]");

            // Removing the oldest leaves four samples, so the next one brings the count back to
            // five and triggers a fresh average.
            cpuInfoQueue.TryDequeue(out var _);
        }
    }
}
