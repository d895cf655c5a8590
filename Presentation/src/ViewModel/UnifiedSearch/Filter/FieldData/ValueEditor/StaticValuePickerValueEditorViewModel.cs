/*
 * Editor that lets the user choose one string from a fixed set given at construction.
 * ChangeValueCommand wraps each value in a ValueOption, opens a modal picker over them and waits
 * for the picker's first action. Set stores the chosen text in Value and Cancel sets Value to
 * null. Changes to Value after the initial one are passed to ValueChangedObserver.
 */
using System;
using System.Reactive;
using System.Collections.Generic;
using System.Reactive.Disposables;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.Picker;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor
{
    public class StaticValuePickerValueEditorViewModel : ValueEditorViewModel
    {
        /// <summary>
        /// Option whose Id and Text are set separately; this editor passes the same string for
        /// both.
        /// </summary>
        public class ValueOption : BaseOptionViewModel
        {
            public ValueOption(string id, string text)
            {
                Id = id;
                Text = text;
            }

            public override string Id { get; }

            public override string Text { get; }
        }

        private readonly ReactiveCommand<Unit, Unit> _changeValueCommand;
        private readonly IList<string> _values;
        private readonly INavigationService _navigationService;
        private readonly Func<ReadOnlyObservableCollection<ValueOption>, PickerViewModel.PickerOptions?, PickerViewModel<ValueOption>> _valuePickerViewModelFactory;

        [Reactive] public string Value { get; internal set; }

        public ReactiveCommand<Unit, Unit> ChangeValueCommand { get { return _changeValueCommand; } }

        internal IEnumerable<string> Values { get { return _values; } }

        public StaticValuePickerValueEditorViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            Func<ReadOnlyObservableCollection<ValueOption>, PickerViewModel.PickerOptions?, PickerViewModel<ValueOption>> valuePickerViewModelFactory,
            IEnumerable<string> values
        )
            :
            base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            valuePickerViewModelFactory.AssertNotNull(nameof(valuePickerViewModelFactory));
            values.AssertNotNull(nameof(values));

            // ToList takes a copy at construction, so the options offered later do not follow
            // changes to the caller's sequence.
            _values = values.ToList();

            this
            .WhenAnyValue(x => x.Value)
            .Skip(1)
            .Select(_ => Unit.Default)
            .Subscribe(ValueChangedObserver)
            .DisposeWith(Disposables);

            _changeValueCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                Logger.Debug("Change value command exec");

                // A fresh collection is built on each run, one option per value in the stored
                // order.
                var optionList = new ReadOnlyObservableCollection<ValueOption>(new ObservableCollection<ValueOption>(_values.Select(v => new ValueOption(v, v))));

                var valuePicker = _valuePickerViewModelFactory(optionList, PickerViewModel.PickerOptions.From(string.Empty, null, null, false, true, true));

                // Taking the first action before presenting the modal ensures the result is
                // observed even if it arrives during presentation.
                var taskPicker = valuePicker.ActionObservable.FirstAsync().ToTask();

                await _navigationService.PresentModalAsync(valuePicker, true);

                var taskPickerResult = await taskPicker;

                // Cancel clears the value instead of keeping the old one; any action other than
                // Cancel or Set leaves Value unchanged.
                if (taskPickerResult.Action == DataInputResultAction.Cancel)
                {
                    Value = null;

                    return;
                }

                if (taskPickerResult.Action == DataInputResultAction.Set)
                {
                    Value = taskPickerResult.Value.Text;

                    return;
                }
            });

            // The command body reads these fields only when it runs, after the constructor has
            // finished, so assigning them here is enough.
            _navigationService = navigationService;
            _valuePickerViewModelFactory = valuePickerViewModelFactory;
        }
    }
}
