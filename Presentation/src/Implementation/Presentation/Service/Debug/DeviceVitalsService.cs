/*
 * Shows or hides CPU and memory readings as head-up messages on request. Show and hide calls
 * change a shared flag set, then UpdateReporting starts or stops one reporting group per vital to
 * match it. Each group holds the action that hides its message and the subscription that polls the
 * device service on a timer and re-shows the message with a colour chosen from the reading. A
 * group exists only while its vital is switched on, so repeated show calls never start a second
 * poll.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Extension;
using Drawing = System.Drawing;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Debug;
using ApplicationService.Contract.Device;
using ApplicationService.Contract.Message;

namespace Presentation.Implementation.Presentation.Service.Debug
{
    /// <summary>
    /// Shows CPU and memory readings as head-up messages, probing at a fixed interval for each
    /// vital that is switched on.
    /// </summary>
    public class DeviceVitalsService : IDeviceVitalsService
    {
        /// <summary>
        /// Fixed message ids let each refresh replace the previous message and let teardown hide
        /// exactly that message.
        /// </summary>
        private static readonly string _headUpCPUUsageMessageId = $"{nameof(DeviceVitalsService)}-cpu";
        private static readonly string _headUpMemoryUsageMessageId = $"{nameof(DeviceVitalsService)}-memory";

        private readonly IConstantProvider _constantProvider;
        private readonly IDeviceCPUService _deviceCPUService;
        private readonly IDeviceMemoryService _deviceMemoryService;
        private readonly IHeadUpDisplayMessageService _headUpDisplayMessageService;
        /// <summary>
        /// Read only when a group is created, so both vitals poll at the same rate for the
        /// service's whole life.
        /// </summary>
        private readonly TimeSpan _vitalsProbingInterval;


        /// <summary>
        /// Starts as None, so nothing is polled or shown until ShowDeviceVitals is called.
        /// </summary>
        private DeviceVitals _deviceVitalsToShow;

        /// <summary>
        /// Null means that vital is not being reported; a non-null group owns both its hide action
        /// and its polling subscription.
        /// </summary>
        private CompositeDisposable _cpuUsageDisposables;
        private CompositeDisposable _memoryUsageDisposables;

        public DeviceVitalsService(IConstantProvider constantProvider, IDeviceCPUService deviceCPUService,
            IDeviceMemoryService deviceMemoryService, IHeadUpDisplayMessageService headUpDisplayMessageService,
            TimeSpan? vitalsProbingInterval = default)
        {
            constantProvider.AssertNotNull(nameof(constantProvider));
            deviceCPUService.AssertNotNull(nameof(deviceCPUService));
            deviceMemoryService.AssertNotNull(nameof(deviceMemoryService));
            headUpDisplayMessageService.AssertNotNull(nameof(headUpDisplayMessageService));

            _constantProvider = constantProvider;
            _deviceCPUService = deviceCPUService;
            _deviceMemoryService = deviceMemoryService;
            _headUpDisplayMessageService = headUpDisplayMessageService;

            // A null interval means a one-second probe.
            _vitalsProbingInterval = vitalsProbingInterval ?? TimeSpan.FromSeconds(1);
            _deviceVitalsToShow = DeviceVitals.None;
        }

        public void ShowDeviceVitals(DeviceVitals deviceVitals)
        {
            // Flags accumulate, so showing memory after CPU keeps CPU visible.
            _deviceVitalsToShow |= deviceVitals;

            UpdateReporting();
        }

        public void HideDeviceVitals(DeviceVitals deviceVitals)
        {
            // Only the given bits are cleared: with CPUUsage|Memory set, hiding CPUUsage leaves
            // Memory, so memory keeps reporting.
            _deviceVitalsToShow &= ~deviceVitals;

            UpdateReporting();
        }

        /// <summary>
        /// Idempotent: a vital already being reported is not restarted, and one switched off
        /// disposes its subscription and hides its message.
        /// </summary>
        private void UpdateReporting()
        {
            // Both checks read this one local copy, so they act on the same flag set.
            var deviceVitalsToShow = _deviceVitalsToShow;

            if (deviceVitalsToShow.HasFlag(DeviceVitals.CPUUsage))
            {
                if (_cpuUsageDisposables == null)
                {
                    _cpuUsageDisposables = new CompositeDisposable();
                    // Registered first so that disposing the group also clears the message,
                    // including the "Unsupported" one shown without a subscription.
                    Disposable.Create(() => { _headUpDisplayMessageService.Hide(_headUpCPUUsageMessageId); }).DisposeWith(_cpuUsageDisposables);
                    ReportCPUUsage(_vitalsProbingInterval).DisposeWith(_cpuUsageDisposables);
                }
            }
            else
            {
                // Disposing runs the hide action and ends polling; resetting to null lets a later
                // show build a fresh group.
                _cpuUsageDisposables?.Dispose();
                _cpuUsageDisposables = null;
            }

            if (deviceVitalsToShow.HasFlag(DeviceVitals.Memory))
            {
                if (_memoryUsageDisposables == null)
                {
                    _memoryUsageDisposables = new CompositeDisposable();
                    Disposable.Create(() => { _headUpDisplayMessageService.Hide(_headUpMemoryUsageMessageId); }).DisposeWith(_memoryUsageDisposables);
                    ReportMemoryUsage(_vitalsProbingInterval).DisposeWith(_memoryUsageDisposables);
                }
            }
            else
            {
                // Same teardown as the CPU branch, applied to the memory group.
                _memoryUsageDisposables?.Dispose();
                _memoryUsageDisposables = null;
            }
        }

        /// <summary>
        /// On unsupported devices a static message is shown once and nothing is polled.
        /// </summary>
        private IDisposable ReportCPUUsage(TimeSpan interval)
        {
            if (!_deviceCPUService.IsSupported)
            {
                _headUpDisplayMessageService.Show(new HeadUpMessageConfiguration.Builder {Id = _headUpCPUUsageMessageId, Message = "CPU: Unsupported"}.Build());

                // An empty disposable leaves the group holding only the hide action.
                return Disposable.Empty;
            }

            // The first tick fires one interval after the subscription starts, so the first
            // reading appears after that delay. Switch follows only the newest request, so a slow
            // earlier result that completes after a newer request is dropped instead of shown.
            return Observable.Interval(interval)
                .Select(_ => _deviceCPUService.GetCPUInfoAsync())
                .Switch()
                .Subscribe(cpuInfo =>
                {
                    // A missing reading leaves the previous message on screen unchanged.
                    if (cpuInfo == null)
                    {
                        return;
                    }

                    Drawing::Color? color;
                    // CPUUsage is a fraction; above 0.8 the text turns red.
                    if (cpuInfo.CPUUsage > 0.8)
                    {
                        color = Drawing::Color.Red;
                    }
                    else
                    {
                        // No colour is set on the message for normal load.
                        color = null;
                    }

                    // Reusing the fixed id replaces the earlier CPU message instead of adding
                    // another one.
                    _headUpDisplayMessageService.Show(new HeadUpMessageConfiguration.Builder
                    {
                        Id = _headUpCPUUsageMessageId,
                        Color = color,
                        Message = $"CPU: {Math.Min(100.0, cpuInfo.CPUUsage * 100.0):F2}%"
                    }.Build());
                });
        }

        private IDisposable ReportMemoryUsage(TimeSpan interval)
        {
            if (!_deviceMemoryService.IsSupported)
            {
                // Shown once when the group is created; nothing polls afterwards.
                _headUpDisplayMessageService.Show(new HeadUpMessageConfiguration.Builder {Id = _headUpMemoryUsageMessageId, Message = "RAM: Unsupported"}.Build());

                return Disposable.Empty;
            }

            // Same polling pattern as the CPU report, including the start delay and Switch
            // dropping stale results.
            return Observable.Interval(interval)
                .Select(_ => _deviceMemoryService.GetMemoryInfoAsync())
                .Switch()
                .Subscribe(memoryInfo =>
                {
                    // A missing reading leaves the previous memory message unchanged.
                    if (memoryInfo == null)
                    {
                        return;
                    }

                    // Despite the name this is the free fraction: 200 of 2000 MiB available gives
                    // 0.1, which is orange; anything below 0.1 is red, below 0.3 orange.
                    var usage = ((double) memoryInfo.AvailableDeviceMemory) / memoryInfo.TotalDeviceMemory;
                    Drawing::Color? color;
                    // A zero total gives infinity or NaN in this double division; both fail every
                    // comparison, so the message has no colour.
                    if (usage < 0.1)
                    {
                        color = Drawing::Color.Red;
                    }
                    else if (usage < 0.3)
                    {
                        color = Drawing::Color.Orange;
                    }
                    else
                    {
                        color = null;
                    }

                    _headUpDisplayMessageService.Show(new HeadUpMessageConfiguration.Builder
                    {
                        Id = _headUpMemoryUsageMessageId,
                        Color = color,
                        Message = $"RAM: {memoryInfo.AvailableDeviceMemory}/{memoryInfo.TotalDeviceMemory} MiB"
                    }.Build());
                });
        }
    }
}
