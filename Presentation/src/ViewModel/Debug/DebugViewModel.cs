/*
 * A debug screen view model that shows the app's metadata with an option to copy it, runs a log
 * recording session, and toggles CPU and memory overlays. The constructor stores the injected
 * services and builds one option per log level, defaulting to Warn. It then creates every command,
 * gating the log commands on observables over the recording service's current session. The chosen
 * log level lives in a private reactive container, and its text is mirrored into SelectedLogLevel
 * on the main thread. Overlay flags are loaded from saved debug settings on first activation, and
 * each toggle command saves both flags together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Common.Extension;
using Common.Contract.Logger;
using Common.Logger;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using System.Collections.ObjectModel;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Contract.Service.Debug;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.ViewModel.Picker;
using ApplicationService.Contract.Navigation;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Clipboard;
using Presentation.Resources.i18n;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Presentation.ViewModel.Debug
{
    public partial class DebugViewModel : ActivableBaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IDebugSettingsService _debugSettingsService;
        private readonly IDialogService _dialogService;
        private readonly IAppMetaDataProvider _appMetaDataProvider;
        private readonly IClipboardService<string> _clipboardService;
        private readonly ILogRecordingService _logRecordingService;
        /// <summary>
        /// Called on every run of the log level command, so each opening gets a fresh picker built
        /// over the same option list.
        /// </summary>
        private readonly Func<ReadOnlyObservableCollection<LogLevelOptionViewModel>, PickerViewModel.PickerOptions?, PickerViewModel<LogLevelOptionViewModel>> _pickerViewModelFactory;
        private readonly Func<ILogRecordingSession, LogRecordingSessionViewerViewModel> _logRecordingSessionViewerViewModelFactory;
        private readonly IDeviceVitalsService _deviceVitalsService;
        /// <summary>
        /// Holds SessionLogLevel apart from this view model's own properties; the constructor binds
        /// its changes into SelectedLogLevel.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;


        /// <summary>
        /// All commands are created once in the constructor and exposed only through the read-only
        /// properties further down.
        /// </summary>
        private readonly ReactiveCommand<Unit, Unit> _showAppContextInfoCommand;
        private readonly ReactiveCommand<Unit, Unit> _startLogRecordingSessionCommand;
        private readonly ReactiveCommand<Unit, Unit> _showLogRecordingSessionCommand;
        private readonly ReactiveCommand<Unit, Unit> _stopLogRecordingSessionCommand;
        private readonly ReactiveCommand<Unit, Unit> _selectLogLevelCommand;
        private readonly ReactiveCommand<Unit, Unit> _closeCommand;
        private readonly ReactiveCommand<bool, Unit> _setShowCPUUsageInHeadUpDisplayCommand;
        private readonly ReactiveCommand<bool, Unit> _setShowMemoryUsageInHeadUpDisplayCommand;

        public DebugViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IDebugSettingsService debugSettingsService,
            IDialogService dialogService,
            IAppMetaDataProvider appMetaDataProvider,
            IClipboardService<string> clipboardService,
            ILogRecordingService logRecordingService,
            Func<ReadOnlyObservableCollection<LogLevelOptionViewModel>, PickerViewModel.PickerOptions?, PickerViewModel<LogLevelOptionViewModel>> pickerViewModelFactory,
            Func<ILogRecordingSession, LogRecordingSessionViewerViewModel> logRecordingSessionViewerViewModelFactory,
            IDeviceVitalsService deviceVitalsService
            ) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Arg checks
            {
                // The dependencies this class keeps are checked before being stored; logger,
                // schedulers and trackers are passed straight to the base class.
                navigationService.AssertNotNull();
                debugSettingsService.AssertNotNull();
                dialogService.AssertNotNull();
                appMetaDataProvider.AssertNotNull();
                clipboardService.AssertNotNull();
                logRecordingService.AssertNotNull();
                pickerViewModelFactory.AssertNotNull();
                logRecordingSessionViewerViewModelFactory.AssertNotNull();
                deviceVitalsService.AssertNotNull();
            }

            _navigationService = navigationService;
            _debugSettingsService = debugSettingsService;
            _dialogService = dialogService;
            _appMetaDataProvider = appMetaDataProvider;
            _clipboardService = clipboardService;
            _logRecordingService = logRecordingService;
            _pickerViewModelFactory = pickerViewModelFactory;
            _logRecordingSessionViewerViewModelFactory = logRecordingSessionViewerViewModelFactory;
            _deviceVitalsService = deviceVitalsService;

            _propertyIsolationContainer = new PropertyIsolationContainer();

            // Initialize
            LogSize = 100;
            // One option per LogLevel member, in the order Enum.GetValues returns them; this
            // single list backs every picker opened later.
            var allLogLevelOptions = Enum.GetValues(typeof(LogLevel)).Cast<LogLevel>().Select(l => new LogLevelOptionViewModel(l)).ToList();
            // Warn is the default session level; FirstOrDefault yields null if no option matches,
            // and the binding below then turns that into a null SelectedLogLevel.
            _propertyIsolationContainer.SessionLogLevel = allLogLevelOptions.FirstOrDefault(vm => vm.LogLevel == LogLevel.Warn);

            // Setup
            {
                // Projects the selected option to its Text, the enum name such as "Warn", and
                // assigns it on the main thread scheduler; the subscription ends when Disposables
                // is disposed.
                _propertyIsolationContainer
                    .WhenAnyValue(x => x.SessionLogLevel)
                    .Select(ll => ll?.Text)
                    .BindTo(this, t => t.SelectedLogLevel, schedulerProvider.MainThreadScheduler)
                    .DisposeWith(Disposables);

                // Serializes the metadata once and shows it in an acknowledgement dialog with a
                // single copy button, so the copied text is exactly what was displayed.
                _showAppContextInfoCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    var metaDataMessage = await GetHumanReadableMetaDataAsync();
                    var dialogResult = await _dialogService.ShowAsync(
                        new DialogConfiguration.Builder
                        {
                            Title = Strings.DebugAppInfoDialogTitle,
                            Message = metaDataMessage,
                            IsDismissable = true,
                            Buttons = new List<DialogButton>
                            {
                                new DialogButton("copy")
                                {
                                    Title = Strings.ButtonCopyToClipboardTitle,
                                    IsEnabled = Observable.Return(true),
                                    Style = DialogButton.DialogButtonStyle.Normal
                                }
                            },
                            Type = DialogConfiguration.DialogType.RequireAcknowledgement
                        }.Build()
                    );

                    // Only the button with id "copy" triggers the copy, so this string must match
                    // the id given to the button above; a null ButtonClicked skips it.
                    if (dialogResult.ButtonClicked?.Id == "copy")
                    {
                        await _clipboardService.ToClipboardAsync(metaDataMessage);
                    }

                });
            }

            // Merge forwards whichever source emits last, so can-execute is true after "no
            // session" or after the current session reports it is not recording. For example, a
            // session whose IsRecording turns false re-enables starting.
            var startLogRecordingAllowedObservable = Observable.Merge(
                _logRecordingService.WhenAnyValue(x => x.CurrentRecordingSession).Select(s => s == null),
                _logRecordingService.WhenAnyValue(x => x.CurrentRecordingSession.IsRecording).Select(r => !r)
            );

            // Shares the start command's gate, so the level can only be changed while nothing is
            // recording.
            _selectLogLevelCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                // Setup ViewModel
                var picker = _pickerViewModelFactory(
                    new ReadOnlyObservableCollection<LogLevelOptionViewModel>(new ObservableCollection<LogLevelOptionViewModel>(allLogLevelOptions)),
                    PickerViewModel.PickerOptions.From(
                        Strings.DebugLogRecordingSessionLevelPickerTitle,
                        null,
                        null,
                        false,
                        true,
                        true
                    )
                );
                // Subscribing to the first picker action before presenting the modal means an
                // action emitted during presentation is still caught.
                var selectionTask = picker.ActionObservable.FirstAsync().ToTask();
                await _navigationService.PresentModalAsync(picker);

                // Update logLevel
                var result = await selectionTask;
                // Any action other than Set, or Set with no selection, leaves the previous level
                // in place.
                if (result.Action == ApplicationService.Contract.DataInput.DataInputResultAction.Set && picker.SelectedValue != null)
                {
                    _propertyIsolationContainer.SessionLogLevel = picker.SelectedValue;
                }
            },
            startLogRecordingAllowedObservable);


            _startLogRecordingSessionCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                // The session uses the level held in the container and LogSize as its buffer size,
                // which starts at 100 unless the view changes it.
                await _logRecordingService.StartLogingSessionAsync(new RecordingConfiguration
                {
                    LogLevel = _propertyIsolationContainer.SessionLogLevel.LogLevel,
                    BufferSize = LogSize
                });
            }, startLogRecordingAllowedObservable);

            // The viewer is available whenever a session exists, whether it is still recording or
            // already stopped.
            var showLogRecordingSessionViewerAllowedObservable = _logRecordingService.WhenAnyValue(x => x.CurrentRecordingSession).Select(s => s != null);
            // CurrentRecordingSession is read inside the factory lambda, so the viewer gets the
            // session current when the lambda runs, not one captured when the command was built.
            _showLogRecordingSessionCommand = ReactiveCommand.CreateFromTask(() => _navigationService.PresentModalAsync(() => _logRecordingSessionViewerViewModelFactory(_logRecordingService.CurrentRecordingSession)), showLogRecordingSessionViewerAllowedObservable);

            // Mirror of the start gate: enabled after the last emission says a session exists or
            // that it is recording.
            var stopLogRecordingAllowedObservable = Observable.Merge(
                _logRecordingService.WhenAnyValue(x => x.CurrentRecordingSession).Select(s => s != null),
                _logRecordingService.WhenAnyValue(x => x.CurrentRecordingSession.IsRecording).Select(r => r)
            );
            _stopLogRecordingSessionCommand = ReactiveCommand.Create(() =>
            {
                // Stopping is done by disposing the current session; with no session this does
                // nothing.
                _logRecordingService.CurrentRecordingSession?.Dispose();
            }, stopLogRecordingAllowedObservable);


            // Closes the debug screen by popping it off the navigation stack.
            _closeCommand = ReactiveCommand.CreateFromTask(() => _navigationService.PopNavigationStackAsync(false));


            // Saves the new CPU flag together with the current memory flag, then updates the
            // property and the overlay. If SaveAsync throws, neither the property nor the overlay
            // changes.
            _setShowCPUUsageInHeadUpDisplayCommand = ReactiveCommand.CreateFromTask<bool>(async isEnabled =>
            {
                await _debugSettingsService.SaveAsync(new global::Presentation.Contract.Service.Debug.Settings
                {
                    ShowCPUUsageInHeadUpDisplay = isEnabled,
                    ShowMemoryUsageInHeadUpDisplay = ShowMemoryUsageInHeadUpDisplay
                });

                ShowCPUUsageInHeadUpDisplay = isEnabled;
                if (isEnabled)
                {
                    _deviceVitalsService.ShowDeviceVitals(DeviceVitals.CPUUsage);
                } else 
                {
                    _deviceVitalsService.HideDeviceVitals(DeviceVitals.CPUUsage);
                }
            });

            // Same sequence as the CPU command with the roles swapped: the saved CPU flag comes
            // from the current property.
            _setShowMemoryUsageInHeadUpDisplayCommand = ReactiveCommand.CreateFromTask<bool>(async isEnabled =>
            {
                await _debugSettingsService.SaveAsync(new global::Presentation.Contract.Service.Debug.Settings
                {
                    ShowCPUUsageInHeadUpDisplay = ShowCPUUsageInHeadUpDisplay,
                    ShowMemoryUsageInHeadUpDisplay = isEnabled
                });

                ShowMemoryUsageInHeadUpDisplay = isEnabled;
                if (isEnabled)
                {
                    _deviceVitalsService.ShowDeviceVitals(DeviceVitals.Memory);
                } else 
                {
                    _deviceVitalsService.HideDeviceVitals(DeviceVitals.Memory);
                }
            });
        }


        public ReactiveCommand<Unit, Unit> CloseCommand => _closeCommand;
        public ReactiveCommand<Unit, Unit> ShowAppContextInfoCommand => _showAppContextInfoCommand;

        /// <summary>
        /// Used as BufferSize when a recording session starts.
        /// </summary>
        [Reactive] public uint LogSize { get; set; }
        /// <summary>
        /// Written only by the binding from the container's SessionLogLevel.
        /// </summary>
        [Reactive] public string SelectedLogLevel { get; private set; }
        public ReactiveCommand<Unit, Unit> SelectLogLevelCommand => _selectLogLevelCommand;
        public ReactiveCommand<Unit, Unit> StartLogRecordingSessionCommand => _startLogRecordingSessionCommand;
        public ReactiveCommand<Unit, Unit> ShowLogRecordingSessionCommand => _showLogRecordingSessionCommand;
        public ReactiveCommand<Unit, Unit> StopLogRecordingSessionCommand => _stopLogRecordingSessionCommand;

        /// <summary>
        /// Set from saved settings on first activation and by the toggle commands after a
        /// successful save.
        /// </summary>
        [Reactive] public bool ShowCPUUsageInHeadUpDisplay { get; private set; }
        [Reactive] public bool ShowMemoryUsageInHeadUpDisplay { get; private set; }

        public ReactiveCommand<bool, Unit> SetShowCPUUsageInHeadUpDisplayCommand => _setShowCPUUsageInHeadUpDisplayCommand;
        public ReactiveCommand<bool, Unit> SetShowMemoryUsageInHeadUpDisplayCommand => _setShowMemoryUsageInHeadUpDisplayCommand;

        /// <summary>
        /// Settings are read once, on first activation, and only the flags are set from them;
        /// ShowDeviceVitals and HideDeviceVitals are called only by the toggle commands.
        /// </summary>
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // ObserveOn moves the flag assignments onto the main thread; disposing Disposables
            // drops the result if the view model is torn down first.
            _debugSettingsService.GetSettingsAsync()
                .ToObservable()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(settings => 
                {   
                    ShowCPUUsageInHeadUpDisplay = settings.ShowCPUUsageInHeadUpDisplay;
                    ShowMemoryUsageInHeadUpDisplay = settings.ShowMemoryUsageInHeadUpDisplay;
                })
                .DisposeWith(Disposables);
        }



        /// <summary>
        /// Reactive holder for the chosen option alone; WhenAnyValue on it drives SelectedLogLevel
        /// in the constructor.
        /// </summary>
        private class PropertyIsolationContainer : ReactiveUI.ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public LogLevelOptionViewModel SessionLogLevel { get; set; }
        }

        public partial class LogLevelOptionViewModel : ReactiveObject, IOptionViewModel
        {
            private readonly LogLevel _logLevel;
            /// <summary>
            /// Wraps one LogLevel; Id and Text below both return its enum name, so each option is
            /// identified and labelled by that name.
            /// </summary>
            public LogLevelOptionViewModel(LogLevel logLevel)
            {
                _logLevel = logLevel;
            }

            internal LogLevel LogLevel => _logLevel;

            public string Id => _logLevel.ToString();

            public string Text => _logLevel.ToString();
        }
        
        /// <summary>
        /// Collects the metadata entries and flattens them into a name-to-value map before
        /// rendering.
        /// </summary>
        private async Task<string> GetHumanReadableMetaDataAsync()
        {
            var metaData = await _appMetaDataProvider.CollectMetaDataAsync();

            // Each entry maps to MultiAttr when non-null, otherwise SingleAttr, and the map is
            // written as indented JSON. ToDictionary throws ArgumentException if two entries share
            // a Name.
            return JsonConvert.SerializeObject(metaData.ToDictionary(m => m.Name, m => m.MultiAttr ?? (object) m.SingleAttr), Formatting.Indented);
        }
    }

    /// <summary>
    /// Groups four web view settings: whether to override the configuration, enable web view
    /// debugging, the resource server base URL, and caching.
    /// </summary>
    public struct WebViewConfigurationOverrideSettings
    {
        public bool   OverrideWebViewConfiguration { get; set; }
        public bool   IsWebViewDebuggingEnabled    { get; set; }
        public string WebViewResourceServerBaseUrl { get; set; }
        public bool   UseCaching                   { get; set; }
    }
}
