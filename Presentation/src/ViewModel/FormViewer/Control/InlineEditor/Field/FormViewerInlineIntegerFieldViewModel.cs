/*
 * Inline editor for an integer form field whose text is parsed by an evaluator bounded by the
 * template's Min and Max. Typed or input-method text lands in Value. Each later change is copied
 * into a private container together with a flag telling whether it differs from the latest saved
 * raw value. Once the field is unfocused and the throttle window has passed, pending text is
 * cleared, parsed and saved, or left pending when rejected. The label is rebuilt from the property
 * name and range, and the input method is exposed only while editable.
 */
using ApplicationService.DataInput;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common.InputMethod;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using DataInputStrings = ApplicationService.Resources.i18n.Strings;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    public class FormViewerInlineIntegerFieldViewModel : FormViewerInlineFocusableFieldViewModel<long>
    {
        private readonly IConstantProvider _constantProvider;
        private readonly IInputMethod<(string, DataInputInfo)> _valueInputMethod;
        /// <summary>
        /// Built once from the template's Min and Max; it parses text and reports why a value is
        /// rejected.
        /// </summary>
        private readonly IntegerResultExpressionEvaluator _integerResultExpressionEvaluator;
        /// <summary>
        /// Holds the last edited text and whether it still differs from saved history; both the
        /// throttled save and the disposal save read it.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        [Reactive] public string Value { get; private set; }
        /// <summary>
        /// Null while the field is not editable, so the view has no input method to open.
        /// </summary>
        [Reactive] public IInputMethod<(string, DataInputInfo)> ValueInputMethod { get; private set; }

        /// <summary>
        /// Empty text counts as valid because saving empty text clears the field instead of parsing
        /// it.
        /// </summary>
        public ValidationHelper ValueRule { get; }

        public FormViewerInlineIntegerFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
            IFormContext formContext, IFormFieldValueSetterResolver formFieldValueSetterResolver, IFormFieldTemplate formFieldTemplate,
            IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields, IObserver<IComputationTrigger> computationTrigger,
            IConstantProvider constantProvider, IInputMethod<(string, DataInputInfo)> valueInputMethod) : base(logger, schedulerProvider,
                eventTracker, errorTracker, formContext, formFieldValueSetterResolver, formFieldTemplate, allInlineFields, computationTrigger)
        {
            _constantProvider = constantProvider.AssertNotNull(nameof(constantProvider));
            _valueInputMethod = valueInputMethod.AssertNotNull(nameof(valueInputMethod));
            _propertyIsolationContainer = new PropertyIsolationContainer();
            var integerFieldTemplateMetaData = FormFieldTemplate.MetaData as IIntegerFieldTemplateMetaData;
            _integerResultExpressionEvaluator = new IntegerResultExpressionEvaluator(integerFieldTemplateMetaData.Min, integerFieldTemplateMetaData.Max);
            ValueRule = this.ValidationRule(viewModel => viewModel.Value, value =>
            {
                if (string.IsNullOrEmpty(value))
                {
                    return true;
                }
                return _integerResultExpressionEvaluator.Parse(value).Succeeded;
            }, value =>
            {
                // The message callback parses again to learn the reason; any reason not listed
                // yields a null message.
                var result = _integerResultExpressionEvaluator.Parse(value);
                return result.ErrorReason switch
                {
                    IntegerResultExpressionEvaluator.ErrorReason.IvalidNumber => DataInputStrings.DataInputDecimalDialogErrorMessageSystemLimit,
                    IntegerResultExpressionEvaluator.ErrorReason.LessThanMinValue =>
                        string.Format(DataInputStrings.DataInputDecimalDialogErrorMessageMinLimit, _integerResultExpressionEvaluator.MinValue),
                    IntegerResultExpressionEvaluator.ErrorReason.GreaterThanMaxValue =>
                        string.Format(DataInputStrings.DataInputDecimalDialogErrorMessageMaxLimit, _integerResultExpressionEvaluator.MaxValue),
                    IntegerResultExpressionEvaluator.ErrorReason.InvalidSyntax => DataInputStrings.DataInputDecimalDialogErrorMessageInvalidInput,
                    _ => null
                };
            });
            // On disposal a still-pending edit is passed to the persist method; its task is
            // started but not awaited.
            Disposable.Create(() =>
            {
                if (_propertyIsolationContainer.ValueHasChanged)
                {
                    var value = _propertyIsolationContainer.NewValue;
                    Logger.Debug("Saving non committed field value if valid");
                    PersistNewFieldValueIfValidAsync(value)
                        .ToObservable();
                }
            }).DisposeWith(Disposables);
        }

        /// <summary>
        /// Returns the raw edited text, which may not yet be saved.
        /// </summary>
        protected override string GetFieldValueAsString() => Value;

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();
            // Saves only when an edit is pending and the field is unfocused. Throttling waits for
            // a quiet period, and focus is checked again after the delay in case the user
            // returned. Catch swallows a failed save so the stream keeps running, and Switch stops
            // listening to an older save once a newer one starts.
            Observable.CombineLatest(this.WhenAnyValue(x => x._propertyIsolationContainer.NewValue), this.WhenAnyValue(x => x._propertyIsolationContainer.ValueHasChanged), this.WhenAnyValue(x => x.IsFocused),
                    (value, valueHasChanged, isFocused) => new { Value = value, ValueHasChanged = valueHasChanged, IsFocused = isFocused })
                .Where(x => x.ValueHasChanged && !x.IsFocused)
                .Throttle(_constantProvider.FormViewerInlineEditorTextBasedFieldThrottleTimeSpan)
                .Where(_ => !IsFocused)
                .Select(x => PersistNewFieldValueIfValidAsync(x.Value).ToObservable().Catch(Observable.Empty<Unit>()))
                .Switch()
                .Subscribe()
                .DisposeWith(Disposables);
            // Set up on first activation with the class-level disposables, so the input method
            // follows IsEditable beyond a single activation.
            this.WhenAnyValue(x => x.IsEditable)
                .Select(isEditable =>
                {
                    if (!isEditable)
                    {
                        return null;
                    }
                    return _valueInputMethod;
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ValueInputMethod)
                .DisposeWith(Disposables);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);
            // With both Min and Max set, the label uses the min-and-max format with the property
            // and both bounds. With only Min, or only Max, it uses the matching single-bound
            // format. With neither bound, or no integer metadata, it is the property name alone.
            this.WhenAnyValue(x => x.FormFieldTemplate.Property, x => x.FormFieldTemplate.MetaData,
                    (p, m) => new { FieldProperty = p, IntegerMetadata = m as IIntegerFieldTemplateMetaData })
                .Select(x =>
                {
                    if (x.IntegerMetadata?.Min == null && x.IntegerMetadata?.Max == null)
                    {
                        return x.FieldProperty;
                    }
                    if (x.IntegerMetadata?.Min != null && x.IntegerMetadata?.Max != null)
                    {
                        return string.Format(Strings.FieldEditNumberWithMinAndMaxRangeMessage, x.FieldProperty, x.IntegerMetadata?.Min, x.IntegerMetadata?.Max);
                    }
                    if (x.IntegerMetadata?.Min != null)
                    {
                        return string.Format(Strings.FieldEditNumberWithMinRangeMessage, x.FieldProperty, x.IntegerMetadata?.Min);
                    }
                    return string.Format(Strings.FieldEditNumberWithMaxRangeMessage, x.FieldProperty, x.IntegerMetadata?.Max);
                })
                .BindTo(this, t => t.FieldLabel, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
            // A new history entry overwrites Value with its raw text; the Value subscription below
            // then finds it equal to history and clears the pending flag.
            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Where(lh => lh != null)
                .Select(lh => lh.RawValue)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(value =>
                {
                    Value = value;
                })
                .DisposeWith(disposables);
            // Skip(1) ignores the value emitted on subscribe, so activating the view does not
            // record an edit.
            this.WhenAnyValue(x => x.Value)
                .Skip(1)
                .Subscribe(t =>
                {
                    _propertyIsolationContainer.NewValue = t;
                    _propertyIsolationContainer.ValueHasChanged = t != IsolationContainer.LatestFieldHistory?.RawValue;
                })
                .DisposeWith(disposables);
            // The text and input info come from Item2; null text or text equal to Value is
            // ignored, so no redundant edit is recorded.
            _valueInputMethod.Data.Subscribe(x =>
            {
                var (newValue, newDataInputInfo) = x.Item2;
                if (newValue == null || newValue == Value)
                {
                    return;
                }
                SetValue(newValue, newDataInputInfo);
            })
            .DisposeWith(disposables);
        }

        /// <summary>
        /// Runs on the main thread immediately; the input info is recorded before Value changes,
        /// and a null info leaves the previous one in place.
        /// </summary>
        internal void SetValue(string value, DataInputInfo? dataInputInfo = null)
        {
            SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
            {
                if (dataInputInfo.HasValue)
                {
                    IsolationContainer.DataInputInfo = dataInputInfo.Value;
                }
                Value = value;
            });
        }

        /// <summary>
        /// Empty text clears the field, and text matching the latest saved raw value is skipped.
        /// Any other text is saved as the evaluator's number only when parsing succeeds, so
        /// rejected text stays pending.
        /// </summary>
        private async Task PersistNewFieldValueIfValidAsync(string value)
        {
            if (!_propertyIsolationContainer.ValueHasChanged)
            {
                return;
            }
            // Avoids saving the value already in history, such as text that came back into Value
            // from a history update.
            if (value == IsolationContainer.LatestFieldHistory?.RawValue)
            {
                return;
            }
            if (string.IsNullOrEmpty(value))
            {
                await ClearFieldValueAsync();
            }
            else
            {
                var evaluationResult = _integerResultExpressionEvaluator.Parse(value);
                if (!evaluationResult.Succeeded)
                {
                    return;
                }
                await SetFieldValueAsync(evaluationResult.Number);
            }
            // Reset only after a successful save or clear of the latest value; an exception or a
            // newer edit leaves the edit pending.
            if (_propertyIsolationContainer.NewValue == value)
            {
                _propertyIsolationContainer.ValueHasChanged = false;
            }
        }

        /// <summary>
        /// Reactive so the save pipeline can observe NewValue and ValueHasChanged through
        /// WhenAnyValue.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public string NewValue { get; set; }
            [Reactive] public bool ValueHasChanged { get; set; }
        }
    }
}
