/*
 * Edits a decimal form field inline. The typed text is kept in Value and saved back as a number
 * through the base class once the field has lost focus and a throttle period has passed. Text can
 * come from typing, from the injected input method's Data stream through SetValue, or from field
 * history. Each change to Value is copied into a private PropertyIsolationContainer, together with
 * a flag saying whether it differs from the latest history RawValue. The persist method, the
 * throttled pipeline and the disposal handler all check that flag. The validation rule and the
 * persist step share one evaluator, bounded by the template's Min and Max.
 */
using ApplicationService.DataInput;
using ApplicationService.Resources.i18n;
using Strings = ApplicationService.Resources.i18n.Strings;
using Business.Contract.Model.Common.Field.History;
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
using Presentation.ViewModel.Common.InputMethod;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor.Field
{
    /// <summary>
    /// This is a focusable field typed over decimal, but Value holds text. The text is only turned
    /// into a decimal when it is validated or persisted.
    /// </summary>
    public class FormViewerInlineDecimalFieldViewModel : FormViewerInlineFocusableFieldViewModel<decimal>
    {
        /// <summary>
        /// Supplies the throttle span used by the save pipeline in OnFirstActivation.
        /// </summary>
        private readonly IConstantProvider _constantProvider;
        /// <summary>
        /// Min and Max are read from the metadata only once, at construction. A later metadata
        /// change updates the label in WhenActivated but is not passed to this evaluator.
        /// </summary>
        private readonly DecimalResultExpressionEvaluator _decimalResultExpressionEvaluator;
        /// <summary>
        /// Holds the pending text and its changed flag. It is separate from the base
        /// IsolationContainer, which holds the saved history.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        /// <summary>
        /// The source of externally supplied text. It is exposed through ValueInputMethod only
        /// while the field is editable.
        /// </summary>
        private readonly IInputMethod<(string, DataInputInfo)> _valueInputMethod;

        public FormViewerInlineDecimalFieldViewModel(
           ILogger logger,
           ISchedulerProvider schedulerProvider,
           IEventTracker eventTracker,
           IErrorTracker errorTracker,
           IFormContext formContext,
           IFormFieldValueSetterResolver formFieldValueSetterResolver,
           IFormFieldTemplate formFieldTemplate,
           IReadOnlyCollection<BaseFormViewerInlineFieldViewModel> allInlineFields,
           IObserver<IComputationTrigger> computationTrigger,
           IConstantProvider constantProvider,
           IInputMethod<(string, DataInputInfo)> valueInputMethod
       ) : base(
           logger,
           schedulerProvider,
           eventTracker,
           errorTracker,
           formContext,
           formFieldValueSetterResolver,
           formFieldTemplate,
           allInlineFields,
           computationTrigger
       )
        {
            constantProvider.AssertNotNull(nameof(constantProvider));
            valueInputMethod.AssertNotNull(nameof(valueInputMethod));

            _constantProvider = constantProvider;
            _valueInputMethod = valueInputMethod;

            _propertyIsolationContainer = new PropertyIsolationContainer();

            var decimalMetaData = FormFieldTemplate.MetaData as IDecimalFieldTemplateMetaData;
            _decimalResultExpressionEvaluator = new DecimalResultExpressionEvaluator(decimalMetaData.Min, decimalMetaData.Max);

            // Empty text passes the rule, so clearing a field is never flagged. Any other text
            // must parse within the evaluator's bounds.
            ValueRule = this.ValidationRule(
                viewModel => viewModel.Value,
                value =>
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        return true;
                    }

                    var evaluationResult = _decimalResultExpressionEvaluator.Parse(value);
                    return evaluationResult.Succeeded;
                },
                value =>
                {
                    var evaluationResult = _decimalResultExpressionEvaluator.Parse(value);
                    // The message selector parses the text again and maps each ErrorReason to a
                    // localized string. The min and max messages are filled with the evaluator's
                    // MinValue or MaxValue.
                    switch (evaluationResult.ErrorReason)
                    {
                        case DecimalResultExpressionEvaluator.ErrorReason.SystemLimitsExceeded:
                            return Strings.DataInputDecimalDialogErrorMessageSystemLimit;
                        case DecimalResultExpressionEvaluator.ErrorReason.ValueNotLargerThanMin:
                            return string.Format(Strings.DataInputDecimalDialogErrorMessageMinLimit, _decimalResultExpressionEvaluator.MinValue);
                        case DecimalResultExpressionEvaluator.ErrorReason.ValueNotSmallThanMax:
                            return string.Format(Strings.DataInputDecimalDialogErrorMessageMaxLimit, _decimalResultExpressionEvaluator.MaxValue);
                        case DecimalResultExpressionEvaluator.ErrorReason.NotAValidExpression:
                            return Strings.DataInputDecimalDialogErrorMessageInvalidInput;
                    }

                    // will not get hit as invalid states are already covered by the when valid check

                    return default;
                }
            );

            // persist the value if view gets disposed (view is disposed when switching tabs, etc)
            Disposable
                .Create(() =>
                {
                    // Only a pending value that differs from history is saved. The persist task is
                    // started here but not awaited, so disposal does not wait for it.
                    if (_propertyIsolationContainer.ValueHasChanged)
                    {
                        var newValue = _propertyIsolationContainer.NewValue;

                        Logger.Debug("Saving non committed field value if valid");
                        PersistNewFieldValueIfValidAsync(newValue).ToObservable();
                    }
                })
                .DisposeWith(Disposables);
        }

        #region Properties

        [Reactive]
        public string Value { get; private set; }

        [Reactive]
        public IInputMethod<(string, DataInputInfo)> ValueInputMethod { get; private set; }

        public ValidationHelper ValueRule { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The base class reads the field's text through this method. For this field it is the raw
        /// text, which may not have been parsed yet.
        /// </summary>
        protected override string GetFieldValueAsString()
        {
            return Value;
        }

        /// <summary>
        /// These subscriptions are tied to Disposables rather than to an activation's disposables,
        /// so they are set up once and not rebuilt on each activation.
        /// </summary>
        protected override void OnFirstActivation()
        {
            // The save pipeline waits for a changed value while the field is unfocused, then
            // throttles. It checks IsFocused again because focus may have returned during the
            // wait. A failed save becomes an empty sequence, so the subscription survives. Switch
            // follows only the newest save's observable. Example: leaving the field after typing
            // 12.5 saves it once the throttle span elapses, unless the user taps back in first.
            base.OnFirstActivation();

            // throttle new value  (including text input suggestions)
            // BUT: do not persist if a new value has changed without new text input suggestions arriving / I.e. tapping a clear button
            this.WhenAnyValue(x => x._propertyIsolationContainer.NewValue, x => x._propertyIsolationContainer.ValueHasChanged, x => x.IsFocused, (value, valueHasChanged, isFocused) => (value, valueHasChanged, isFocused))
                .Where(x => x.valueHasChanged && !x.isFocused)
                .Throttle(_constantProvider.FormViewerInlineEditorTextBasedFieldThrottleTimeSpan)
                .Where(_ => !IsFocused)
                .Select(x => PersistNewFieldValueIfValidAsync(x.value).ToObservable().Catch(Observable.Empty<Unit>()))
                .Switch()
                .Subscribe()
                .DisposeWith(Disposables);

            // bind inputMethodObservable to valueInputMethodTrigger
            // Can be either no input method or the value input method passed

            this.WhenAnyValue(x => x.IsEditable)
                 .Select(isEditable =>
                 {
                     // A non-editable field gets no input method, so ValueInputMethod becomes
                     // null. An editable field gets the injected one, set on the main thread.
                     if (!isEditable)
                     {
                         return default;
                     }

                     return _valueInputMethod;
                 })
                 .ObserveOn(SchedulerProvider.MainThreadScheduler)
                 .BindTo(this, t => t.ValueInputMethod)
                 .DisposeWith(Disposables);
        }

        /// <summary>
        /// The bindings below are tied to the activation's disposables, so they are rebuilt each
        /// time the view activates.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Update Field Label as it can change due to property/value and/or metadata change

            this.WhenAnyValue(x => x.FormFieldTemplate.Property, x => x.FormFieldTemplate.MetaData, (p, m) => (FieldProperty: p, DecimalMetadata: m as IDecimalFieldTemplateMetaData))
               .Select(x =>
               {
                   // With no decimal metadata, or with neither bound set, the label is the plain
                   // property. Example: Min 0 and Max 100 use the min-and-max format with the
                   // property, 0 and 100. Only Min set uses the min format, and the remaining
                   // case, only Max set, uses the max format.
                   if (x.DecimalMetadata == null || (x.DecimalMetadata.Min == null && x.DecimalMetadata.Max == null))
                   {
                       return x.FieldProperty;
                   }

                   if (x.DecimalMetadata != null && x.DecimalMetadata.Min != null && x.DecimalMetadata.Max != null)
                   {
                       return string.Format(Presentation.Resources.i18n.Strings.FieldEditNumberWithMinAndMaxRangeMessage, x.FieldProperty, x.DecimalMetadata?.Min, x.DecimalMetadata?.Max);
                   }

                   if (x.DecimalMetadata != null && x.DecimalMetadata.Min != null)
                   {
                       return string.Format(Presentation.Resources.i18n.Strings.FieldEditNumberWithMinRangeMessage, x.FieldProperty, x.DecimalMetadata?.Min);
                   }

                   return string.Format(Presentation.Resources.i18n.Strings.FieldEditNumberWithMaxRangeMessage, x.FieldProperty, x.DecimalMetadata?.Max);
               })
               .BindTo(this, t => t.FieldLabel, SchedulerProvider.MainThreadScheduler)
               .DisposeWith(disposables);

            // Update value on history change

            this.WhenAnyValue(x => x.IsolationContainer.LatestFieldHistory)
                .Where(lh => lh != null)
                .Select(lh => lh.RawValue)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(value =>
                {
                    // Setting Value from history passes through the Value subscription below.
                    // There the text equals the latest RawValue, so ValueHasChanged ends up false
                    // and nothing is saved.
                    Value = value;
                })
                .DisposeWith(disposables);

            // Store new value in property isolation container
            this.WhenAnyValue(x => x.Value)
                .Skip(1) // Don't track initial push of "NewValue"
                .Subscribe(t =>
                {
                    // Example: with history "5", typing "7" sets the flag to true. Typing "5"
                    // again sets it back to false.
                    _propertyIsolationContainer.NewValue = t;
                    _propertyIsolationContainer.ValueHasChanged = t != IsolationContainer.LatestFieldHistory?.RawValue;
                })
                .DisposeWith(disposables);

            // subscribe to input method data
            _valueInputMethod.Data
                .Subscribe(x =>
                {
                    // Null text, and text equal to the current Value, are dropped. An echo of the
                    // current text therefore neither replaces DataInputInfo nor triggers the
                    // change tracking again.
                    if (x.data.Item1 == null || x.data.Item1 == Value)
                    {
                        return;
                    }

                    SetValue(x.data.Item1, x.data.Item2);
                })
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Runs on the main thread. DataInputInfo is replaced only when one is given, and it is set
        /// before Value changes, so it is already in place when the new text reaches the isolation
        /// container.
        /// </summary>
        internal void SetValue(string value, DataInputInfo? dataInputInfo = default)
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
        /// Returns without saving when nothing changed, when the text matches the latest history,
        /// or when the text does not evaluate. In that last case the flag stays set. Empty text
        /// clears the field instead of setting a number.
        /// </summary>
        private async Task PersistNewFieldValueIfValidAsync(string value)
        {
            if (!_propertyIsolationContainer.ValueHasChanged)
            {
                // no change
                return;
            }

            if (value == IsolationContainer.LatestFieldHistory?.RawValue)
            {
                // field with irrelevant changes (e.g. number with trailing dot)
                return;
            }

            if (string.IsNullOrEmpty(value))
            {
                await ClearFieldValueAsync();
            }
            else
            {
                // Uses the same evaluator as the validation rule, so text shown as invalid is not
                // saved here. Number is the evaluated decimal.
                var evaluationResult = _decimalResultExpressionEvaluator.Parse(value);
                if (!evaluationResult.Succeeded)
                {
                    // value is not valid
                    return;
                }

                await SetFieldValueAsync(evaluationResult.Number);
            }

            // The flag is reset only after a successful clear or set of the latest value. If either
            // call throws, or a newer edit came in meanwhile, the flag stays set so a later attempt
            // can retry.
            if (_propertyIsolationContainer.NewValue == value)
            {
                _propertyIsolationContainer.ValueHasChanged = false;
            }
        }

        #endregion Methods

        #region Helper

        /// <summary>
        /// Container to store property that should not influence the state of the control to avoid isolated updates
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            #region Properties

            /// <summary>
            /// Written on each change to Value after the first one, and watched by the throttled
            /// save pipeline.
            /// </summary>
            [Reactive]
            public string NewValue { get; set; }

            /// <summary>
            /// True while NewValue differs from the latest history RawValue and has not yet been
            /// saved.
            /// </summary>
            [Reactive]
            public bool ValueHasChanged { get; set; }

            #endregion Properties
        }

        #endregion Helper
    }
}
