/*
 * Backs an editable integer issue field. The text in Value is checked by an expression evaluator
 * bounded by the template's Min and Max, and a successful parse stores the number in a nested
 * reactive container. While activated, the container's number is written back into Value as text.
 * Text from the injected input method reaches Value through SetValue on the main thread.
 * ValueChanged emits only while the field is unfocused, and history records are built from the
 * text plus metadata made from the isolation container's input and computation info.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Service.Issue;
using ApplicationService.DataInput;
using System.Reactive;
using System.Reactive.Disposables;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common.InputMethod;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditIntegerFieldViewModel : IssueEditFocusableFieldViewModel, IValidatableViewModel
    {
        /// <summary>
        /// Built once from the template's Min and Max; the validation check and its error message
        /// each call Parse on it separately.
        /// </summary>
        private readonly IntegerResultExpressionEvaluator _integerResultExpressionEvaluator;
        /// <summary>
        /// Holds the parsed number in its own ReactiveObject so WhenAnyValue can observe it apart
        /// from the text.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly IInputMethod<(string rawValue, DataInputInfo dataInputInfo)> _valueInputMethod;

        public IssueEditIntegerFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate, IInputMethod<(string rawValue, DataInputInfo dataInputInfo)> valueInputMethod) : base(logger, schedulerProvider, eventTracker, errorTracker, issueEditFieldViewModelDelegate, issueFieldTemplateHelper, issueFieldHistoryMetaDataFactory, issueFieldTemplate)
        {
            valueInputMethod.AssertNotNull(nameof(valueInputMethod));
            _valueInputMethod = valueInputMethod;
            _propertyIsolationContainer = new PropertyIsolationContainer();

            // The template's metadata must implement IIntegerFieldTemplateMetaData, because the
            // next line reads Min and Max from the cast result without a null check.
            var integerFieldTemplateMetaData = issueFieldTemplate.MetaData as IIntegerFieldTemplateMetaData;
            _integerResultExpressionEvaluator = new IntegerResultExpressionEvaluator(integerFieldTemplateMetaData.Min, integerFieldTemplateMetaData.Max);
            // Empty text is valid and clears the stored number. Other text is valid only when
            // Parse succeeds, and a success also stores the parsed number.
            ValueRule = this.ValidationRule(viewModel => viewModel.Value, value =>
            {
                if (string.IsNullOrEmpty(value))
                {
                    _propertyIsolationContainer.Value = null;
                    return true;
                }

                var evaluationResult = _integerResultExpressionEvaluator.Parse(value);
                if (evaluationResult.Succeeded)
                {
                    _propertyIsolationContainer.Value = evaluationResult.Number;
                }
                
                return evaluationResult.Succeeded;
            }, (value) =>
            {
                var evaluationResult = _integerResultExpressionEvaluator.Parse(value);
                switch (evaluationResult.ErrorReason)
                {
                    case IntegerResultExpressionEvaluator.ErrorReason.SystemLimit:
                        return ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageSystemLimit;
                    case IntegerResultExpressionEvaluator.ErrorReason.MinLimit:
                        return string.Format(ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageMinLimit, _integerResultExpressionEvaluator.MinValue);
                    case IntegerResultExpressionEvaluator.ErrorReason.MaxLimit:
                        return string.Format(ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageMaxLimit, _integerResultExpressionEvaluator.MaxValue);
                    case IntegerResultExpressionEvaluator.ErrorReason.InvalidInput:
                        return ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageInvalidInput;
                    default:
                        return null;
                }
            });
        }

        [Reactive] public string Value { get; private set; }

        [Reactive] public IInputMethod<(string rawValue, DataInputInfo dataInputInfo)> ValueInputMethod { get; private set; }
        public ValidationHelper ValueRule { get; }
        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        /// <summary>
        /// Fires when either the stored number or the text changes and always projects to the text.
        /// Skip drops the initial emission, and the focus filter holds emissions while focused.
        /// When focus is lost, CombineLatest re-emits the latest text, and DistinctUntilChanged
        /// drops it if equal to the last one let through. For example, after "5" has passed,
        /// focusing, typing "7" and then "5" and blurring emits nothing.
        /// </summary>
        protected override IObservable<Unit> ValueChanged =>
            this.WhenAnyValue(x => x._propertyIsolationContainer.Value, x => x.Value, (x, y) => y)
                .Skip(1)
                .CombineLatest(this.WhenAnyValue(x => x.IsFocused), (x, y) => (x, y))
                .Where(x => !x.Item2)
                .Select(x => x.Item1)
                .DistinctUntilChanged()
                .ToUnit();

        /// <summary>
        /// SetValue assigns DataInputInfo together with Value while the value-changed reset
        /// observers are suspended.
        /// </summary>
        protected override bool ShouldAutoResetDataInputInfoOnValueChanged => false;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // HasValue is true only when the text is non-empty and the view model's validation
            // passes.
            this.WhenAnyValue(x => x.Value).Select(t => !string.IsNullOrEmpty(t))
                .CombineLatest(this.IsValid(), (hasValue, isValid) => hasValue && isValid)
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);


            // The input method is exposed only while the field is editable; otherwise the property
            // becomes null, so there is no input method to bind.
            this.WhenAnyValue(x => x.IsEditable).Select(isEditable =>
                {
                    if (!isEditable)
                    {
                        return null;
                    }

                    return _valueInputMethod;
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ValueInputMethod)
                .DisposeWith(disposables);

            // Writes the stored number back as text, for example 42 becomes "42". Null is filtered
            // out, so clearing the number never clears the text. Validating "42" then stores 42
            // again, which does not re-emit, so the two bindings do not loop.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Value).Select(v => v == null ? null : v.Value.ToString())
                .Where(s => !string.IsNullOrEmpty(s))
                .BindTo(this, t => t.Value, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            // Builds the label from the property name, adding a message for both bounds, only Min,
            // or only Max. With neither bound, the bare property name is used.
            this.WhenAnyValue(x => x.IssueFieldTemplate.Property,
                    x => x.IssueFieldTemplate.MetaData,
                    (p, m) => new {FieldProperty = p, IntegerMetadata = m as IIntegerFieldTemplateMetaData})
                .Select(x =>
                {
                    if (x.IntegerMetadata?.Min == null && x.IntegerMetadata?.Max == null)
                    {
                        return x.FieldProperty;
                    }

                    if (x.IntegerMetadata?.Min != null && x.IntegerMetadata?.Max != null)
                    {
                        return string.Format(Strings.FieldEditNumberWithMinAndMaxRangeMessage, x.FieldProperty,
                            x.IntegerMetadata?.Min, x.IntegerMetadata?.Max);
                    }

                    if (x.IntegerMetadata?.Min != null)
                    {
                        return string.Format(Strings.FieldEditNumberWithMinRangeMessage, x.FieldProperty, x.IntegerMetadata?.Min);
                    }

                    return string.Format(Strings.FieldEditNumberWithMaxRangeMessage, x.FieldProperty, x.IntegerMetadata?.Max);
                })
                .BindTo(this, t => t.FieldLabel, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            // Ignores null raw values and values equal to the current text. Anything else goes
            // through SetValue, so the input info is recorded with the text.
            _valueInputMethod.Data.Subscribe(x =>
            {
                var (rawValue, dataInputInfo) = x.Item2;
                if (rawValue == null || rawValue == Value)
                    return;
                SetValue(rawValue, dataInputInfo);
            }).DisposeWith(disposables);
        }
        /// <summary>
        /// A null history returns false. Otherwise the raw text is restored first, then the number
        /// if extraction succeeds; the method returns true even when extraction fails.
        /// </summary>
        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory == null)
            {
                return false;
            }
            
            Value = issueFieldHistory.RawValue;
            if (IssueFieldTemplateHelper.TryExtractFieldHistoryValue<int?>(IssueFieldTemplate, issueFieldHistory, out var integerValue))
            {
                _propertyIsolationContainer.Value = integerValue;
            }
            
            return true;
        }
        
        /// <summary>
        /// Requires a passing validation rule and a difference from the latest history in either
        /// the raw value or its metadata. An unchanged value with unchanged metadata produces no
        /// new record.
        /// </summary>
        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            if (!ValueRule.IsValid)
            {
                return false;
            }
            
            var (rawValue, _, dataMetaData) = ExtractFieldValue();

            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, rawValue) &&
                AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData, dataMetaData))
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Empty text yields an empty-field record only when earlier history exists. Clearing a
        /// field that never had a value returns null.
        /// </summary>
        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            var (rawValue, _, dataMetaData) = ExtractFieldValue();

            if (!CanGenerateIssueFieldHistoryInfo()) return null;

            if (string.IsNullOrEmpty(rawValue))
            {
                if (IsolationContainer.LatestFieldHistory == null)
                {
                    return null;
                }
                
                return GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);

            }

            return new StringBasedIssueFieldHistoryInfo(IssueFieldTemplate, rawValue, dataMetaData);
        }

        /// <summary>
        /// Runs on the main thread with the value-changed reset observers suspended, so the text
        /// and its input info are assigned as one step.
        /// </summary>
        internal void SetValue(string value, IDataInputInfo dataInputInfo)
        {
            SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
            {
                using (SuspendValueChangedResetObservers())
                {
                    Value = value;
                    IsolationContainer.DataInputInfo = dataInputInfo;
                }
            });
        }
        
        /// <summary>
        /// The metadata is created from the isolation container's current data-input and
        /// computation info each time this runs. The text and stored number are returned as they
        /// are.
        /// </summary>
        private (string rawValue, int? integerValue, IIntegerIssueFieldHistoryMetaData metaData) ExtractFieldValue()
        {
            var fieldHistoryMetaData = IssueFieldHistoryMetaDataFactory.CreateIntegerIssueFieldHistoryMetaData(IsolationContainer.DataInputInfo, IsolationContainer.ComputationInfo);
            return (Value, _propertyIsolationContainer.Value, fieldHistoryMetaData);
        }

        /// <summary>
        /// Implements IPropertyIsolationContainer; the outer view model exposes it through
        /// PropertyContainer.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveUI.ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public int? Value { get; set; }
        }
    }
}
