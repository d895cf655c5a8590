/*
 * Lets the user pick a value from a list preset by walking its nested dictionaries one level at a
 * time in a modal picker. Running SelectValueCommand loads the preset by _presetId and fills a
 * DynamicData source list with the sorted keys of the current level. After each pick it refills
 * that list with the next level, until the depth limit or a leaf is reached. The chosen path is
 * stored as a PresetValue in the isolation container. Two subscriptions on that container push the
 * leaf text into Value and report each later change to ValueChangedObserver.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Preset;
using Business.Contract.Service.Preset;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Sorter.Preset;
using Presentation.Extension;
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ApplicationService.Contract.Navigation;
using System.Collections.Generic;
using Common;
using Presentation.Extension.Entity.Common;
using System.Linq;
using ApplicationService.Contract.DataInput;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor
{
    public class ListValueEditorViewModel : ValueEditorViewModel
    {
        /// <summary>
        /// Holds the selected preset value as a reactive property, so the editor can observe it
        /// through WhenAnyValue; it is exposed internally through PropertyContainer.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public PresetValue? Preset { get; set; }
        }

        /// <summary>
        /// Selection result: Id is the preset id, ValuePath lists the keys picked from the top
        /// level down, and Value is the last of them, so a path of "A" then "B" gives Value "B".
        /// </summary>
        internal struct PresetValue
        {
            public string Id { get; set; }

            public string Value { get; set; }

            public string[] ValuePath { get; set; }
        }

        private readonly ReactiveCommand<Unit, Unit> _selectValueCommand;
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly INavigationService _navigationService;
        private readonly IPresetService _presetService;
        private readonly IPresetListSorter _presetListSorter;
        private readonly Func<ReadOnlyObservableCollection<ListOption>, PickerViewModel.PickerOptions?, PickerViewModel<ListOption>> _listPickerViewModelFactory;
        private readonly string _presetId;
        /// <summary>
        /// Maximum number of levels walked before the selection ends; it is compared against the
        /// count of keys picked so far.
        /// </summary>
        private readonly int _presetListValueDepth;

        [Reactive] public string Value { get; private set; }

        public ReactiveCommand<Unit, Unit> SelectValueCommand { get { return _selectValueCommand; } }

        internal PropertyIsolationContainer PropertyContainer { get { return _propertyIsolationContainer; } }

        public ListValueEditorViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IPresetService presetService,
            IPresetListSorter presetListSorter,
            Func<ReadOnlyObservableCollection<ListOption>, PickerViewModel.PickerOptions?, PickerViewModel<ListOption>> listPickerViewModelFactory,
            string presetId,
            int presetListValueDepth
        )
            :
            base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            presetService.AssertNotNull(nameof(presetService));
            presetListSorter.AssertNotNull(nameof(presetListSorter));
            listPickerViewModelFactory.AssertNotNull(nameof(listPickerViewModelFactory));
            presetId.AssertNotNull(nameof(presetId));

            _navigationService = navigationService;
            _presetService = presetService;
            _presetListSorter = presetListSorter;
            _listPickerViewModelFactory = listPickerViewModelFactory;
            _presetId = presetId;
            _presetListValueDepth = presetListValueDepth;

            _propertyIsolationContainer = new PropertyIsolationContainer();

            // Skip(1) drops the value WhenAnyValue emits on subscription, so ValueChangedObserver
            // only hears of later changes to Preset.
            this
            .WhenAnyValue(x => x._propertyIsolationContainer.Preset)
            .Skip(1)
            .Select(_ => Unit.Default)
            .Subscribe(ValueChangedObserver)
            .DisposeWith(Disposables);

            // Mirrors the leaf text of Preset into Value on the main thread scheduler; a null
            // Preset yields a null Value.
            this
            .WhenAnyValue(x => x._propertyIsolationContainer.Preset)
            .Select(u => u.HasValue ? u.Value.Value : default(string))
            .BindTo(this, t => t.Value, SchedulerProvider.MainThreadScheduler)
            .DisposeWith(Disposables);


            _selectValueCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                Logger.Debug("Change value command exec");

                //Get the preset
                var preset = await _presetService.GetPresetAsync(_presetId);

                if (preset.ContentType != PresetContentType.List)
                {
                    throw new Exception($"Incorrect preset content type, it should be of type {PresetContentType.List}, but was instead of type {preset.ContentType}");
                }


                SourceList<ListOption> optionSourceList = new SourceList<ListOption>();

                var listPickerDismissSubject = new Subject<Unit>();

                // Starts with an empty string so every option is shown until the picker pushes
                // filter text.
                var pickerFilterTextSubject = new BehaviorSubject<string>(string.Empty);

                // Builds a predicate for each filter text: empty text passes every option,
                // otherwise the match is a case-insensitive substring test, so "ab" keeps "Cable".
                Func<string, Func<ListOption, bool>> optionFilterPredicate = (filterText) =>
                {
                    return (o) =>
                    {
                        return string.IsNullOrEmpty(filterText) || o.Text.Contains(filterText, StringComparison.OrdinalIgnoreCase);
                    };
                };

                ReadOnlyObservableCollection<ListOption> pickerOptionsList;

                // Each new filter text re-runs the filter and the result is bound to
                // pickerOptionsList on the main thread; this subscription is tied to the editor's
                // Disposables, not to this single command run.
                optionSourceList
                .Connect()
                .Filter(pickerFilterTextSubject.Select(optionFilterPredicate))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out pickerOptionsList)
                .Subscribe()
                .DisposeWith(Disposables);

                var listPicker = _listPickerViewModelFactory(pickerOptionsList, PickerViewModel.PickerOptions.From(string.Empty, pickerFilterTextSubject, listPickerDismissSubject.AsObservable(), true, true, true));

                // The pattern match supplies the dictionary view of the preset that the walk
                // needs; a preset that is not an IListPreset throws here.
                if (preset.ContentType != PresetContentType.List || !(preset is IListPreset listPreset))
                {
                    throw new Exception($"Incorrect preset content type. [Id : {preset.Id}, ContentType: {preset.ContentType}]");
                }

                var list = listPreset.Value;

                var sortedOptions = _presetListSorter.Sort(list);

                // Each option's Order is its index in the sorted key sequence.
                optionSourceList.AddRange(sortedOptions.Keys.Select((x, i) => new ListOption(x, i)));


                List<string> valuePath = new List<string>();

                string lastPicked = null;

                var action = DataInputResultAction.Set;

                // Subscribed before the modal is shown so that no action is missed. FirstAsync
                // completes on the first action the predicate accepts, while each false return
                // keeps the picker open for the next level.
                var listPickerTask = listPicker
                                        .ActionObservable
                                        .Where(x =>
                                        {
                                            // Cancel and Clear end the walk at once and are
                                            // remembered so the switch below can act on them.
                                            if (x.Action == DataInputResultAction.Cancel || x.Action == DataInputResultAction.Clear)
                                            {
                                                action = x.Action;

                                                return true;
                                            }

                                            // With depth 2, picking "A" moves list to list["A"],
                                            // and if that is a dictionary its keys replace the
                                            // options. Picking "B" then brings the count to 2 and
                                            // ends the walk. A value that is not a dictionary
                                            // makes list null and also ends it.
                                            lastPicked = x.Value.Text;

                                            valuePath.Add(lastPicked);

                                            list = list[lastPicked] as IReadOnlyDictionary<string, object>;

                                            if (valuePath.Count >= _presetListValueDepth || lastPicked == null || list == null)
                                            {
                                                return true;
                                            }

                                            // Edit clears and refills inside one batch, so the
                                            // picker receives the next level as a single change.
                                            optionSourceList.Edit(l =>
                                            {
                                                l.Clear();

                                                var sorted = _presetListSorter.Sort(list);

                                                l.AddRange(sorted.Keys.Select((y, i) => new ListOption(y, i)));
                                            });

                                            return false;
                                        })
                                        .FirstAsync()
                                        .ToTask();

                await _navigationService.PresentModalAsync(listPicker, false);

                // Waits until the predicate has accepted an action, by which point action and
                // valuePath hold the outcome.
                await listPickerTask;

                // Emits on the dismiss observable that was passed into the picker options, once a
                // result is known.
                listPickerDismissSubject.OnNext(Unit.Default);

                // Set stores the path, Clear clears the filter value, and Cancel leaves the
                // previous value as it was.
                switch (action)
                {
                    case DataInputResultAction.Set:
                        _propertyIsolationContainer.Preset = new PresetValue
                        {
                            Id = _presetId,
                            Value = valuePath.LastOrDefault(),
                            ValuePath = valuePath.ToArray()
                        };

                        break;
                    case DataInputResultAction.Clear:
                        _propertyIsolationContainer.Preset = null;
                        break;
                    case DataInputResultAction.Cancel:
                        break;
                }
            });
        }

        /// <summary>
        /// Picker option whose Id and Text are both the preset key; Order keeps its position among
        /// the sorted keys.
        /// </summary>
        public sealed class ListOption : BaseOptionViewModel
        {
            private readonly string _text;
            private readonly int _order;

            internal ListOption(string text, int order)
            {
                _text = text;
                _order = order;
            }

            public override string Id { get { return _text; } }
            public override string Text { get { return _text; } }
            internal int Order { get { return _order; } }
        }
    }
}
