/*
 * Shows item profile options grouped by template, narrows them by the typed filter text, and
 * reports the user's pick or cancellation. The option list is built in InitItems from the
 * delegate's observable, combined with the throttled FilterText, and rebuilt into sorted groups on
 * each change before being bound to a read-only collection on the main thread. The cancel and
 * select commands may pop the navigation stack and then push a Cancel or Set result into a
 * behavior subject, which ActionObservable exposes. Subscriptions made while building the options
 * are added to Disposables.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Picker.Item.Profile
{
    public class ItemProfilePickerViewModel : ActivableBaseViewModel
    {
        #region Properties
        public string Title => _title;

        [Reactive]
        public string FilterText { get; set; }

        public ReadOnlyObservableCollection<IGrouping<string, BaseItemProfileOptionViewModel>> Options => _lazyOptions.Value;

        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        public ReactiveCommand<BaseItemProfileOptionViewModel, Unit> SelectItemCommand => _selectItemCommand;

        /// <summary>
        /// The subject is seeded with null, so the Where drops that seed; a later subscriber still
        /// receives the most recent Cancel or Set result, since a behavior subject replays its
        /// latest value.
        /// </summary>
        internal IObservable<DataInputResult<BaseItemProfileOptionViewModel>> ActionObservable => _actionSubject.Where(x => x != null).AsObservable();
        #endregion

        #region Fields
        private readonly PickerOptions _pickerOptions;
        private readonly INavigationService _navigationService;
        private readonly IConstantProvider _constantProvider;
        private readonly IItemProfilePickerViewModelDelegate _itemProfilePickerViewModelDelegate;

        private readonly string _title;
        /// <summary>
        /// Comes from the options: Default yields false, while From defaults to true.
        /// </summary>
        private readonly bool _closeWhenValueSelected;
        private readonly ISubject<DataInputResult<BaseItemProfileOptionViewModel>> _actionSubject;
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<BaseItemProfileOptionViewModel, Unit> _selectItemCommand;
        private readonly Lazy<ReadOnlyObservableCollection<IGrouping<string, BaseItemProfileOptionViewModel>>> _lazyOptions;
        #endregion

        public ItemProfilePickerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IConstantProvider constantProvider,
            IItemProfilePickerViewModelDelegate itemProfilePickerViewModelDelegate,
            PickerOptions? pickerOptions = null) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            constantProvider.AssertNotNull(nameof(constantProvider));
            itemProfilePickerViewModelDelegate.AssertNotNull(nameof(itemProfilePickerViewModelDelegate));

            _navigationService = navigationService;
            _constantProvider = constantProvider;
            _itemProfilePickerViewModelDelegate = itemProfilePickerViewModelDelegate;

            _pickerOptions = pickerOptions ?? PickerOptions.Default();
            _title = _pickerOptions.Title;
            _closeWhenValueSelected = _pickerOptions.CloseWhenValueSelected;
            // Seeded with null to mean no result yet; ActionObservable filters it out.
            _actionSubject = new BehaviorSubject<DataInputResult<BaseItemProfileOptionViewModel>>(null);
            // Options reads this Lazy's Value, so the collection is produced by InitItems.
            _lazyOptions = this.CreateLazyReadOnlyObservableCollection(InitItems);
            // The page is popped before Cancel is emitted, so subscribers get the result after
            // navigation back has completed.
            _cancelCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Back");
                await _navigationService.PopNavigationStackAsync(false);
                _actionSubject.OnNext(DataInputResult<BaseItemProfileOptionViewModel>.Cancel);
            }).HandleException(this);

            _selectItemCommand = ReactiveCommand.CreateFromTask<BaseItemProfileOptionViewModel>(async (vm) =>
            {
                // A null selection is ignored: no event is tracked, no navigation happens and no
                // result is emitted.
                if (vm == null)
                {
                    return;
                }

                EventTracker.UserEvent($"Select Item [Id: {vm.Id}, Title: {vm.ItemTemplateTitle}]");
                if (_closeWhenValueSelected)
                {
                    // Popped before the Set result is emitted; when closing is off the picker
                    // stays open and can emit several Set results.
                    await _navigationService.PopNavigationStackAsync(false);
                }
                _actionSubject.OnNext(DataInputResult<BaseItemProfileOptionViewModel>.Set(vm));
            }).HandleException(this);
        }

        #region Private Functions
        private ReadOnlyObservableCollection<IGrouping<string, BaseItemProfileOptionViewModel>> InitItems()
        {
            // Mirrors the delegate's option stream into a source list that the filtering pipeline
            // below reads.
            _itemProfilePickerViewModelDelegate.ObserveProfileOptions()
                .BindToSourceList(out var itemProfileOptionSourceList)
                .Subscribe().DisposeWith(Disposables);

            // Receives the grouped, filtered and sorted output that is bound to Options.
            var filteredItemProfileOptionSourceList = new SourceList<IGrouping<string, BaseItemProfileOptionViewModel>>();

            itemProfileOptionSourceList.Connect()
                .ToCollection()
                .CombineLatest(this.WhenAnyValue(x => x.FilterText)
                    .Throttle(_constantProvider.TextInputFilteringThrottleTimeSpan)
                    .StartWith(string.Empty), (items, filterText) => (items, filterText))
                .Subscribe(x =>
                {
                    var (items, filterText) = x;

                    filteredItemProfileOptionSourceList.Edit(l =>
                    {
                        // Clearing and refilling in one Edit publishes the rebuild as a single
                        // changeset.
                        l.Clear();
                        l.AddRange(items
                            .GroupBy(i => i, LambdaEqualityComparer.Create<BaseItemProfileOptionViewModel, string>(x => x.ItemTemplateCode))
                            .Select(g => new {Key = g.Key.ItemTemplateTitle, Values = g.Where(o => string.IsNullOrEmpty(filterText) || o.Text.Contains(filterText, StringComparison.OrdinalIgnoreCase)).OrderBy(o => o.Text).ToList()})
                            .Where(x => x != null && x.Values.Count > 0)
                            .Select(x => new Grouping<string, BaseItemProfileOptionViewModel>
                            {
                                Key = x.Key,
                                Values = x.Values
                            })
                            .OrderBy(x => x.Key));
                    });
                })
                .DisposeWith(Disposables);

            filteredItemProfileOptionSourceList.Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var options, resetThreshold: 1)
                .Subscribe()
                .DisposeWith(Disposables);

            return options;
        }
        #endregion
        #region PickerOptions
        /// <summary>
        /// Configures whether selecting an option closes the picker and what title it shows.
        /// </summary>
        public readonly struct PickerOptions
        {
            #region Properties
            public bool CloseWhenValueSelected { get; }
            public string Title { get; }
            #endregion

            #region Constructors
            private PickerOptions(
                bool closeWhenValueSelected,
                string title)
            {
                CloseWhenValueSelected = closeWhenValueSelected;
                Title = title;
            }
            #endregion

            #region Factory Functions
            /// <summary>
            /// The default struct has CloseWhenValueSelected false and a null Title, unlike From()
            /// with no arguments, which sets CloseWhenValueSelected true.
            /// </summary>
            public static PickerOptions Default()
                => default(PickerOptions);

            public static PickerOptions From(
                bool closeWhenValueSelected = true,
                string title = null)
                => new PickerOptions
                (
                    closeWhenValueSelected: closeWhenValueSelected,
                    title: title
                );
            #endregion
        }
        #endregion
    }
}
