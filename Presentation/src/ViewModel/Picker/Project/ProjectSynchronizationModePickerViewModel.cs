/*
 * Presents a caller-supplied collection of synchronization mode options in the generic picker. The
 * nested options struct carries picker settings with its own defaults. It converts itself into the
 * base picker's options through ToPickerOptions, which the constructor calls before handing
 * everything to the base class. The nested option type only holds display data for each entry.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.Contract.Icon;
using Presentation.Resources.i18n;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Picker.Project
{
    public class ProjectSynchronizationModePickerViewModel : PickerViewModel<ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption>
    {
        /// <summary>
        /// A null pickerOptions becomes Default, so the base receives no title, filtering observer
        /// or dismiss stream, with the clear action off, set-on-select on and filter clearing on
        /// dismiss on.
        /// </summary>
        public ProjectSynchronizationModePickerViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker, IConstantProvider constantProvider, INavigationService navigationService,
            ReadOnlyObservableCollection<ProjectSynchronizationModeOption> options, ProjectSynchronizationModePickerOptions? pickerOptions = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, constantProvider, navigationService, options,
                (pickerOptions ?? ProjectSynchronizationModePickerOptions.Default()).ToPickerOptions())
        {
        }

        /// <summary>
        /// These are plain auto-properties, so unlike ReactiveObject properties set through its
        /// change helpers they raise no change notification when reassigned.
        /// </summary>
        public class ProjectSynchronizationModeOption : ReactiveObject, IOptionViewModel
        {
            public string Id { get; set; }

            public string Text { get; set; }

            public string Message { get; set; }

            public IFontBasedIcon Icon { get; set; }
        }

        public readonly struct ProjectSynchronizationModePickerOptions : IPickerOptions
        {
            private ProjectSynchronizationModePickerOptions(
                string? title,
                IObserver<string>? filteringObserver,
                IObservable<Unit>? dismissObservable,
                bool allowClearAction,
                bool setWhenValueSelected,
                bool clearFilteringWhenDismiss) =>
                (Title, FilteringObserver, DismissObservable, AllowClearAction, SetWhenValueSelected, ClearFilteringWhenDismiss) =
                (title, filteringObserver, dismissObservable, allowClearAction, setWhenValueSelected, clearFilteringWhenDismiss);

            public string? Title { get; }

            public IObserver<string>? FilteringObserver { get; }

            public IObservable<Unit>? DismissObservable { get; }

            public bool AllowClearAction { get; }

            public bool SetWhenValueSelected { get; }

            public bool ClearFilteringWhenDismiss { get; }

            /// <summary>
            /// Passes the six values to PickerViewModel.PickerOptions.From in the same order as the
            /// properties are declared.
            /// </summary>
            public PickerViewModel.PickerOptions ToPickerOptions() => PickerViewModel.PickerOptions.From(Title, FilteringObserver, DismissObservable, AllowClearAction, SetWhenValueSelected, ClearFilteringWhenDismiss);

            public static ProjectSynchronizationModePickerOptions Default() => From();

            /// <summary>
            /// Among the flags only allowClearAction defaults to false; the other two default to
            /// true, and the nullable references default to null.
            /// </summary>
            public static ProjectSynchronizationModePickerOptions From(
                string? title = null,
                IObserver<string>? filteringObserver = null,
                IObservable<Unit>? dismissObservable = null,
                bool allowClearAction = false,
                bool setWhenValueSelected = true,
                bool clearFilteringWhenDismiss = true) =>
                new ProjectSynchronizationModePickerOptions(
                    title: title,
                    filteringObserver: filteringObserver,
                    dismissObservable: dismissObservable,
                    allowClearAction: allowClearAction,
                    setWhenValueSelected: setWhenValueSelected,
                    clearFilteringWhenDismiss: clearFilteringWhenDismiss);
        }
    }
}
