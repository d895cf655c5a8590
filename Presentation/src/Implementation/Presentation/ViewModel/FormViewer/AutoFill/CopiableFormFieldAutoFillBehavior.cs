/*
 * Represents one field's choice between its current value and a value taken from a history entry.
 * UpdateValue writes one of the two into a lazily created view model, so that model's value
 * follows KeepOriginalValue. TrySetCopiedValueAsync hands the history entry to the field value
 * setter unless the original is kept. The constructor does not call UpdateValue, so Init or the
 * command must run before the view model holds a value.
 */
namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.AutoFill
{
    using System;
    using System.Threading.Tasks;
    using global::Business.Contract.Model.Form.Field;
    using global::Presentation.Contract.ErrorTracking;
    using global::Presentation.ViewModel.FormViewer.AutoFill.Field;
    using global::Presentation.Extension;
    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;

    internal class CopiableFormFieldAutoFillBehavior<THistory, TValue> : BaseFormFieldAutoFillBehavior, ICopiableFormFieldAutoFillBehavior, IInitializableFormFieldAutoFillBehavior
        where THistory : IFormFieldHistory
    {
        private readonly IErrorTracker _errorTracker;
        /// <summary>
        /// Captured at construction and never refreshed, so a kept original is always this
        /// snapshot.
        /// </summary>
        private readonly TValue _currentValue;
        private readonly THistory _historyToCopyFrom;
        private readonly Func<THistory, TValue> _valueExtractor;
        /// <summary>
        /// The view model is only created when UpdateValue first reads Value.
        /// </summary>
        private readonly Lazy<BaseFormAutoFillFieldViewModel<TValue>> _formAutoFillFieldViewModel;
        private readonly IFieldValueSetter _fieldValueSetter;

        public CopiableFormFieldAutoFillBehavior(
            IErrorTracker errorTracker,
            TValue currentValue,
            THistory historyToCopyFrom,
            Func<THistory, TValue> valueExtractor,
            Lazy<BaseFormAutoFillFieldViewModel<TValue>> formAutoFillFieldViewModel,
            IFieldValueSetter fieldValueSetter)
        {
            _errorTracker = errorTracker;
            _currentValue = currentValue;
            _historyToCopyFrom = historyToCopyFrom;
            _valueExtractor = valueExtractor;
            _formAutoFillFieldViewModel = formAutoFillFieldViewModel;
            _fieldValueSetter = fieldValueSetter;

            SetKeepOriginalValueCommand = ReactiveCommand.Create<bool>(keepOriginalValue =>
            {
                KeepOriginalValue = keepOriginalValue;
                UpdateValue();
            }).HandleException(_errorTracker);
        }

        /// <inheritdoc />
        public Task<bool> TrySetCopiedValueAsync()
        {
            // Returns an already completed false result without calling the setter.
            if (KeepOriginalValue)
            {
                return Task.FromResult(false);
            }

            // The setter extracts its own value from the whole history entry. _valueExtractor only
            // feeds the value shown in the view model.
            return _fieldValueSetter.TrySetCopiedValueAsync(_historyToCopyFrom);
        }

        /// <inheritdoc />
        public IFormFieldAutoFillBehavior Init(bool keepOriginalValue = false)
        {
            KeepOriginalValue = keepOriginalValue;
            UpdateValue();
            return this;
        }

        [Reactive]
        public bool KeepOriginalValue { get; set; }
        public ReactiveCommand<bool, System.Reactive.Unit> SetKeepOriginalValueCommand { get; }
        
        /// <summary>
        /// Internal so the composite can call it after setting KeepOriginalValue. For example, with
        /// the flag true the view model gets _currentValue, and with it false it gets the
        /// extractor's result for the history entry.
        /// </summary>
        internal void UpdateValue()
        {
            _formAutoFillFieldViewModel.Value.Value = KeepOriginalValue
                ? _currentValue
                : _valueExtractor.Invoke(_historyToCopyFrom);
        }
    }
}
