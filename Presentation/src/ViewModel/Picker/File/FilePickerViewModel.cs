/*
 * File picker built on the multi-value picker base. It exposes the supplied option collection
 * unchanged and keeps a sorting mode that the view can change through a command. This view model
 * only stores the mode and does not reorder Options itself. The optional FilePickerOptions struct,
 * with title, filtering observer, dismiss stream and clear flags, is passed to the base
 * constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Picker.File
{
    public class FilePickerViewModel : BaseMultiValuePickeriewModel<IFileOptionViewModel>
    {
        #region Readonly

        private readonly ReadOnlyObservableCollection<IFileOptionViewModel> _readOnlyOptions;

        private readonly ReactiveCommand<FileSortingMode, Unit> _setSortingModeCommand;

        #endregion

        public FilePickerViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker, IConstantProvider constantProvider, INavigationService navigationService,
            ReadOnlyObservableCollection<IFileOptionViewModel> options, FilePickerOptions? pickerOptions = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, constantProvider, navigationService, pickerOptions)
        {
            // Stored as given with no null check, and exposed directly through Options.
            _readOnlyOptions = options;
            // The command only stores the requested mode.
            _setSortingModeCommand = ReactiveCommand.Create<FileSortingMode>(SetSortingName);
        }

        #region Public properties

        /// <summary>
        /// Starts at FileSortingMode's default value. Because the property is reactive, bound views
        /// are notified when it changes.
        /// </summary>
        [Reactive] public FileSortingMode SortingMode { get; private set; }

        #endregion

        #region Public relay properties

        public ReadOnlyObservableCollection<IFileOptionViewModel> Options => _readOnlyOptions;

        #endregion

        #region Commands

        public ReactiveCommand<FileSortingMode, Unit> SetSortingModeCommand => _setSortingModeCommand;

        #endregion

        #region Support methodes

        private void SetSortingName(FileSortingMode mode)
        {
            SortingMode = mode;
        }

        #endregion

        /// <summary>
        /// Immutable settings passed to the base picker. Create them through Default() or From(),
        /// since new FilePickerOptions() would leave ClearFilteringWhenDismiss false.
        /// </summary>
        public readonly struct FilePickerOptions : IMultiValuePickerOptions
        {
            #region Constructors

            private FilePickerOptions(
                string title, 
                IObserver<string> filteringObserver,
                IObservable<Unit> dismissObservable,
                bool allowClearAction,
                bool clearFilteringWhenDismiss)
            {
                Title = title;
                FilteringObserver = filteringObserver;
                DismissObservable = dismissObservable;
                AllowClearAction = allowClearAction;
                ClearFilteringWhenDismiss = clearFilteringWhenDismiss;
            }

            #endregion

            public string Title { get; }

            public IObserver<string> FilteringObserver { get; }

            public IObservable<Unit> DismissObservable { get; }

            public bool AllowClearAction { get; }

            public bool ClearFilteringWhenDismiss { get; }

            /// <summary>
            /// Delegates to From() with no arguments: null title, observer and dismiss stream, no
            /// clear action, and filtering cleared on dismiss.
            /// </summary>
            public static FilePickerOptions Default()
            {
                return From();
            }

            public static FilePickerOptions From(
                string title = null,
                IObserver<string> filteringObserver = null,
                IObservable<Unit> dismissObservable = null,
                bool allowClearAction = false,
                bool clearFilteringWhenDismiss = true
                )
            {
                // Passes the arguments through unchanged. Null observers mean no filtering
                // observer or dismiss stream is supplied.
                return new FilePickerOptions(title, filteringObserver, dismissObservable, allowClearAction, clearFilteringWhenDismiss);
            }
        }
    }
}
