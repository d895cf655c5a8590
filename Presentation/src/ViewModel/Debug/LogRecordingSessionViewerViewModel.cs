/*
 * Shows the records of a log recording session as a live list that is filtered and sorted by time,
 * and can export that list to a JSON file. Each record is wrapped in a LogRecordViewModel, tested
 * against the predicate held in a behavior subject, sorted by timestamp and bound into Logs on the
 * main thread, under a lock that the export also takes. The level picker only stores the chosen
 * levels. The apply command builds a new predicate from those levels and the regex text, then
 * pushes it into the subject, which makes the list re-filter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Text.RegularExpressions;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using static Presentation.ViewModel.Debug.DebugViewModel;
using DynamicData;
using DynamicData.Binding;
using Newtonsoft.Json;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Debug;
using Presentation.Contract.Service.Project;
using Presentation.ViewModel.Picker;
using Presentation.Resources.i18n;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Debug
{
    public class LogRecordingSessionViewerViewModel : BaseViewModel
    {
        public class LogRecordViewModel : ActivableBaseViewModel
        {
            private readonly LogRecord _logRecord;

            public LogRecordViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker, IErrorTracker errorTracker, LogRecord logRecord)
                : base(logger, schedulerProvider, eventTracker, errorTracker)
            {
                _logRecord = logRecord;
            }

            internal LogRecord Record => _logRecord;

            // A ReactiveObject is a data contract: the export writes only the members marked.
            [JsonProperty]
            public LogLevel Level => _logRecord.Level;

            [JsonProperty]
            public string Log => _logRecord.Log;
        }

        /// <summary>
        /// Shared by the binding step and the export, so the bound collection is not changed while
        /// it is being serialized.
        /// </summary>
        private readonly object _logCollectionLock;

        private readonly INavigationService _navigationService;
        private readonly ILogRecordingSession _logRecordingSession;
        private readonly IProjectArchiverServiceDelegate _projectArchiverServiceDelegate;
        private readonly Func<ReadOnlyObservableCollection<LogLevelOptionViewModel>, MultiPickerViewModel.MultiValuePickerOptions?, BaseMultiValuePickeriewModel<LogLevelOptionViewModel>> _pickerViewModelFactory;

        private readonly ReactiveCommand<Unit, Unit> _setLogLevelFilterCommand;
        private readonly ReactiveCommand<Unit, Unit> _applyFilterCommand;

        private readonly ReadOnlyObservableCollection<LogRecordViewModel> _readonlyLogs;
        private readonly ISubject<Func<LogRecordViewModel, bool>> _filteringSubject;

        private readonly ReactiveCommand<Unit, Unit> _exportToFileCommand;

        /// <summary>
        /// Levels that the next apply lets through. It starts as every LogLevel value and only the
        /// picker replaces it.
        /// </summary>
        private IEnumerable<LogLevelOptionViewModel> _logLevelsToDisplay;

        [Reactive] public string? RegexFilter { get; set; }

        public LogRecordingSessionViewerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            ILogRecordingSession logRecordingSession,
            IProjectArchiverServiceDelegate projectArchiverServiceDelegate,
            Func<ReadOnlyObservableCollection<LogLevelOptionViewModel>, MultiPickerViewModel.MultiValuePickerOptions?,
                MultiPickerViewModel<LogLevelOptionViewModel>> pickerViewModelFactory)
            : base(logger, schedulerProvider,
                eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            logRecordingSession.AssertNotNull(nameof(logRecordingSession));
            projectArchiverServiceDelegate.AssertNotNull(nameof(projectArchiverServiceDelegate));
            pickerViewModelFactory.AssertNotNull(nameof(pickerViewModelFactory));
            _navigationService = navigationService;
            _logRecordingSession = logRecordingSession;
            _projectArchiverServiceDelegate = projectArchiverServiceDelegate;
            _pickerViewModelFactory = pickerViewModelFactory;

            _logCollectionLock = new object();

            var allLogLevelOptions = Enum.GetValues(typeof(LogLevel)).Cast<LogLevel>()
                .Select(l => new LogLevelOptionViewModel(l)).ToList();
            _logLevelsToDisplay = allLogLevelOptions;
            // Starts with an accept-all predicate, so every record shows until the first apply. A
            // behavior subject gives its latest predicate to the filter as soon as the filter
            // subscribes.
            _filteringSubject =
                new BehaviorSubject<Func<LogRecordViewModel, bool>>(vm => true).DisposeWith(Disposables);

            // Each time the subject emits, Filter re-tests every record. Sort emits a reset
            // instead of single moves when a batch has more than 50 changes, and Bind resets the
            // collection when a batch has more than 25. The change set moves to the main thread
            // before the lock is taken, so Logs changes only on the UI thread and never during an
            // export.
            _logRecordingSession.Logs
                .ToObservableChangeSet()
                .Transform(r => new LogRecordViewModel(Logger, SchedulerProvider,
                    EventTracker, ErrorTracker, r))
                .Filter(_filteringSubject)
                .Sort(SortExpressionComparer<LogRecordViewModel>.Ascending(vm => vm.Record.Timestamp),
                    resetThreshold: 50)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Synchronize(_logCollectionLock)
                .Bind(out _readonlyLogs, resetThreshold: 25)
                .Subscribe().DisposeWith(Disposables);


            _setLogLevelFilterCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                // Each picker gets a fresh collection holding the same option instances, titled
                // from the localized resource.
                var picker = _pickerViewModelFactory(new
                    (
                    new ObservableCollection<LogLevelOptionViewModel>(allLogLevelOptions)
                    ),
                    MultiPickerViewModel.MultiValuePickerOptions.From(Strings
                        .DebugLogRecordingSessionViewerLogLevelSelectionPickerTitle));

                // Preselects the levels now in force, so the picker opens with the current filter
                // checked.
                picker.SelectValue(_logLevelsToDisplay);
                // Subscribed before the modal is presented so the picker's first action is not
                // missed; FirstAsync completes on that action.
                var selectionTask =  picker.ActionObservable.FirstAsync().ToTask();

                await _navigationService.PresentModalAsync(picker);
                await selectionTask;
                // A null selection becomes an empty set, and after the next apply that hides every
                // record because no level matches. Nothing is re-filtered here.
                _logLevelsToDisplay = picker.SelectedValue ?? Enumerable.Empty<LogLevelOptionViewModel>();
            });

            _applyFilterCommand = ReactiveCommand.Create(() =>
            {
                // Built once per apply, not per record; an invalid pattern is ignored and the
                // previous filter stays in place.
                Regex regex;
                try
                {
                    // A null filter becomes an empty pattern, which matches every string.
                    regex = new Regex(RegexFilter ?? "");
                }
                catch (ArgumentException)
                {
                    return;
                }
                // The predicate reads _logLevelsToDisplay and RegexFilter each time a record is
                // tested, while the compiled regex stays fixed at this apply. For example, with
                // one level chosen and the pattern "timeout", a record at that level whose text
                // contains timeout passes, and the same text at an unchosen level does not.
                _filteringSubject.OnNext(vm =>
                {
                    var matchesLogLevel = _logLevelsToDisplay.Any(llvm => llvm.LogLevel == vm.Record.Level);
                    // Blank or whitespace-only filter text skips the regex test.
                    var matchesRegex = string.IsNullOrWhiteSpace(RegexFilter) || regex.IsMatch(vm.Log);
                    return matchesLogLevel && matchesRegex;
                });
            });

            _exportToFileCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                // The round-trip timestamp has no spaces to replace; its colons, which some file
                // systems reject in names, become dashes.
                var logFileName = $"Log_{DateTime.Now:O}".Replace(" ", "_").Replace(":", "-") + ".json";
                // CreateDirectory does nothing if the folder already exists.
                var exportDirectory = await _projectArchiverServiceDelegate.GetArchivingPathAsync();
                Directory.CreateDirectory(exportDirectory);

                // Same lock that Synchronize takes before Bind, so no update reaches Logs
                // mid-write. Only the records that are currently filtered and sorted are written.
                lock (_logCollectionLock)
                {
                    using var file = File.CreateText(Path.Combine(exportDirectory, logFileName));
                    var serializer = new JsonSerializer();
                    serializer.Serialize(file, Logs);
                }

                // Only the file name is passed, and the file is already closed because the using
                // scope ended inside the lock.
                await _projectArchiverServiceDelegate.ShowArchivingDirectoryAsync(logFileName);
            });
            
            _closeCommand = ReactiveCommand.CreateFromTask(() => _navigationService.PopNavigationStackAsync());
        }

       
        public ReadOnlyObservableCollection<LogRecordViewModel> Logs => _readonlyLogs;
        public ReactiveCommand<Unit, Unit> SetLogLevelFilterCommand => _setLogLevelFilterCommand;
        public ReactiveCommand<Unit, Unit> ApplyFilterCommand => _applyFilterCommand;
        public ReactiveCommand<Unit, Unit> ExportToFileCommand => _exportToFileCommand;

        private ReactiveCommand<Unit, Unit> _closeCommand;
        public ReactiveCommand<Unit, Unit> CloseCommand => _closeCommand;
    }
}
