/*
 * Backs a decimal issue field whose text is supplied through SetValue rather than typed, and it
 * keeps two linked copies of the value: the display string Value and a parsed decimal in a
 * PropertyIsolationContainer. The validation rule parses each new string with a
 * DecimalResultExpressionEvaluator, bounded by the template's min, max and decimal places. On
 * success the rule writes the number into the container, and a binding set up on activation
 * serializes that number back into Value. The base class's ValueChanged is driven by changes to
 * the container, not to the text. When saving, the container's number is serialized and paired
 * with metadata built from the data input and computation info, and a history is produced only if
 * it differs from the latest one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Common.Field.Template;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using ApplicationService.DataInput;
using static ApplicationService.DataInput.DecimalResultExpressionEvaluator;


namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditReadOnlyDecimalFieldViewModel :
        BaseIssueEditFieldViewModel,
        ReactiveUI.Validation.Abstractions.IValidatableViewModel
    {
        /// <summary>
        /// Holds the parsed decimal apart from the text; it feeds ValueChanged, the displayed text
        /// after activation and the value that gets saved.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        
        private readonly DecimalResultExpressionEvaluator _decimalResultExpressionEvaluator;

        public IssueEditReadOnlyDecimalFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate)
            : base(
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker,
                issueEditFieldViewModelDelegate,
                issueFieldTemplateHelper,
                issueFieldHistoryMetaDataFactory,
                issueFieldTemplate)
        {
            _propertyIsolationContainer = new PropertyIsolationContainer();
            
            // The null-forgiving cast assumes the template metadata is an
            // IReadOnlyDecimalFieldTemplateMetaData; with any other type the cast yields null and
            // reading Min throws a NullReferenceException.
            var fieldTemplateMetadata = (issueFieldTemplate.MetaData as IReadOnlyDecimalFieldTemplateMetaData)!;
            var minValue = fieldTemplateMetadata.Min;
            var maxValue = fieldTemplateMetadata.Max;
            var decimalPlacesOrNull = fieldTemplateMetadata.DecimalPlaces;
            var decimalPlaces = decimalPlacesOrNull == null ? null : (uint?) decimalPlacesOrNull;
            // One evaluator serves the validity check, the error message and the MinValue/MaxValue
            // quoted in that message, so all three apply the same bounds.
            _decimalResultExpressionEvaluator = new DecimalResultExpressionEvaluator(minValue, maxValue, decimalPlaces);

            ValueRule = this.ValidationRule(
                viewModel =>
                    viewModel.Value,
                value =>
                {
                    // An empty or null string counts as valid and clears the stored number, so an
                    // emptied field saves as no value rather than failing validation.
                    if (string.IsNullOrEmpty(value))
                    {
                        _propertyIsolationContainer.Value = null;
                        return true;
                    }

                    // The validity predicate has a side effect: a successful parse updates the
                    // container, which through the activation binding rewrites Value; a failed
                    // parse leaves the previous number in place.
                    var evaluationResult = _decimalResultExpressionEvaluator.Parse(value);
                    if (evaluationResult.Succeeded)
                        _propertyIsolationContainer.Value = evaluationResult.Number;
                    return evaluationResult.Succeeded;
                },
                value =>
                {
                    // The message selector parses the string again instead of reusing the
                    // predicate's result; with a minimum of 5, an input the evaluator rejects with
                    // MinLimit gets the min-limit text with 5 inserted.
                    var result = _decimalResultExpressionEvaluator.Parse(value);
                    switch (result.ErrorReason)
                    {
                        case ErrorReason.SystemLimit:
                            return ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageSystemLimit;
                        case ErrorReason.MinLimit:
                            return string.Format(
                                ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageMinLimit,
                                _decimalResultExpressionEvaluator.MinValue);
                        case ErrorReason.MaxLimit:
                            return string.Format(
                                ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageMaxLimit,
                                _decimalResultExpressionEvaluator.MaxValue);
                        case ErrorReason.InvalidInput:
                            return ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageInvalidInput;
                        // Any other error reason shows no message.
                        default:
                            return null;
                    }
                });
        }

        /// <summary>
        /// The private setter means outside code changes the text only through SetValue or a
        /// history load.
        /// </summary>
        [Reactive] public string? Value { get; private set; }

        public ValidationHelper ValueRule { get; }

        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        /// <summary>
        /// Skip(1) drops the value WhenAnyValue emits on subscription, so only later changes of the
        /// parsed number count; text edits that fail to parse never reach here.
        /// </summary>
        protected override IObservable<Unit> ValueChanged =>
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.Value)
                .Skip(1)
                .Select(_ => Unit.Default);

        /// <summary>
        /// Returns false for the base class's switch for resetting data input info on value
        /// changes, so the info stored by SetValue stays paired with the value.
        /// </summary>
        protected override bool ShouldAutoResetDataInputInfoOnValueChanged => false;

        protected override void WhenActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // HasValue is true only when the text is non-empty and the whole view model is valid;
            // "abc" is non-empty but fails parsing, so HasValue stays false.
            this.WhenAnyValue(x => x.Value)
                .Select(t => !string.IsNullOrEmpty(t))
                .CombineLatest(this.IsValid(), (hasValue, isValid) => hasValue && isValid)
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);
            
            // Writes the serialized number back into Value on the main thread; since Value also
            // feeds the validation rule, that serialized text is then parsed again.
            this
                .WhenAnyValue(x => x._propertyIsolationContainer.Value)
                .Select(x => Format(x))
                .BindTo(this, t => t!.Value, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
            
            // Builds the field label from the property name plus whichever range bounds the
            // metadata defines, recomputed when the template's property or metadata changes.
            this
                .WhenAnyValue(x => x.IssueFieldTemplate.Property, x => x.IssueFieldTemplate.MetaData,
                    (p, m) => new
                    {
                        FieldProperty = p,
                        IntegerMetadata = m as IReadOnlyDecimalFieldTemplateMetaData,
                    })
                .Select(x =>
                {
                    // For example, Min 0 and Max 100 picks the min-and-max message with the
                    // property, 0 and 100; only Min 0 picks the min-only message; no bounds, or
                    // metadata of another type, gives the bare property name.
                    if (x.IntegerMetadata?.Min == null && x.IntegerMetadata?.Max == null)
                        return x.FieldProperty;
                    if (x.IntegerMetadata.Min != null && x.IntegerMetadata.Max != null)
                        return string.Format(Resources.i18n.Strings.FieldEditNumberWithMinAndMaxRangeMessage,
                            x.FieldProperty,
                            x.IntegerMetadata?.Min, x.IntegerMetadata?.Max);
                    if (x.IntegerMetadata.Min != null)
                        return string.Format(Resources.i18n.Strings.FieldEditNumberWithMinRangeMessage,
                            x.FieldProperty,
                            x.IntegerMetadata?.Min);
                    // Max != null
                    return string.Format(Resources.i18n.Strings.FieldEditNumberWithMaxRangeMessage,
                        x.FieldProperty,
                        x.IntegerMetadata?.Max);
                })
                .BindTo(this, t => t!.FieldLabel, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        protected override bool SetValueFromHistory([NotNullWhen(true)] IIssueFieldHistory? issueFieldHistory)
        {
            if (issueFieldHistory == null)
                return false;
            
            // The raw text is restored even if the helper cannot extract a number; only a
            // successful extraction updates the container, and true is returned either way once a
            // history is given.
            Value = issueFieldHistory.RawValue;
            if (IssueFieldTemplateHelper.TryExtractFieldHistoryValue(IssueFieldTemplate, issueFieldHistory, out decimal? number))
            {
                _propertyIsolationContainer.Value = number;
            }

            return true;
        }

        internal void SetValue(string? value, IDataInputInfo? dataInputInfo)
        {
            // Text and data input info are set together on the main thread, inside the scope from
            // SuspendValueChangedResetObservers, which ends only after both assignments.
            SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
            {
                using (SuspendValueChangedResetObservers())
                {
                    Value = value;
                    IsolationContainer.DataInputInfo = dataInputInfo;
                }

                return;
            });
        }

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            // Invalid text blocks saving entirely.
            if (!ValueRule.IsValid)
                return false;

            (string value, var number, var metaData) = ExtractFieldValue();

            // If the entered value is the same as that of the previously registered one,
            // a history subsequent to the previously registered one will not be saved, 
            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, value)
                && AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData, metaData))
                return false;


            return true;
        }

        internal override IIssueFieldHistoryInfo? GenerateIssueFieldHistoryInfo()
        {
            (string value, var number, var metaData) = ExtractFieldValue();
            // The check extracts the value again itself, so the tuple above is used only after it
            // passes.
            if (!CanGenerateIssueFieldHistoryInfo())
                return null;

            if (string.IsNullOrEmpty(value))
            {   // Since there is no value, it is not registered as an issue history, but a function for deletion is provided.
                // Emptying a field that never had a history gives nothing to save; emptying one
                // that had a history gives an empty history info.
                return IsolationContainer.LatestFieldHistory == null
                    ? null 
                    : GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }

            // The saved value is the serialized form of the container's number, not the raw text,
            // with metadata carrying the data input and computation info.
            return new StringBasedIssueFieldHistoryInfo(IssueFieldTemplate, value, metaData);
        }

        private (string value, decimal? number, IReadOnlyDecimalIssueFieldHistoryMetaData metaData) ExtractFieldValue()
        {
            decimal? decimalValue = _propertyIsolationContainer.Value;
            var metaData = IssueFieldHistoryMetaDataFactory.CreateReadOnlyDecimalIssueFieldHistoryMetaData(
                IsolationContainer.DataInputInfo,
                IsolationContainer.ComputationInfo);
            return (Format(decimalValue), decimalValue, metaData);
        }

        private string Format(decimal? d)
        {
            // Serializing through the template helper gives the displayed text and the saved text
            // one shared format.
            return IssueFieldTemplateHelper.SerializeFieldHistoryValue<decimal?>(IssueFieldTemplate, d);
        }

/// <summary>
/// Reactive holder for the parsed number; PropertyContainer exposes it to other code in the
/// assembly.
/// </summary>
internal class PropertyIsolationContainer :
            ReactiveObject,
            IPropertyIsolationContainer
        {
            [Reactive] public decimal? Value { get; set; }
        }
    }
}
