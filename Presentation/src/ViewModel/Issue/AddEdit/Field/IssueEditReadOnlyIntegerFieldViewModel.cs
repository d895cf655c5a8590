/*
 * Edits a read-only integer issue field that is held as text. The string Value is checked by an
 * IntegerResultExpressionEvaluator built from the template's Min and Max. Each successful parse
 * writes the number into a separate isolation container, whose changes drive ValueChanged and are
 * mirrored back into Value. On activation, HasValue tracks a non-empty valid Value, and FieldLabel
 * is built from the template property plus whichever bounds exist. Values arrive from history or
 * through SetValue, and a history record is produced only when the text is valid and it or its
 * metadata differs from the latest history.
 */
using System;
using ApplicationService.DataInput;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.Resources.i18n;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditReadOnlyIntegerFieldViewModel : BaseIssueEditFieldViewModel, IValidatableViewModel
    {
        /// <summary>
        /// Holds the parsed number apart from the text, so numeric changes can be observed on their
        /// own; ValueChanged and the text mirroring both watch this Value.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public int? Value { get; set; }
        }

        /// <summary>
        /// Written by the validation rule and SetValueFromHistory, and read by ExtractFieldValue.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer = new PropertyIsolationContainer();

        public IssueEditReadOnlyIntegerFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate)
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueEditFieldViewModelDelegate, issueFieldTemplateHelper, issueFieldHistoryMetaDataFactory, issueFieldTemplate)
        {
            // The template metadata is expected to be IReadOnlyIntegerFieldTemplateMetaData; its
            // Min and Max become the evaluator's bounds.
            var metaData = issueFieldTemplate.MetaData as IReadOnlyIntegerFieldTemplateMetaData;
            _integerResultExpressionEvaluator = new IntegerResultExpressionEvaluator(metaData.Min, metaData.Max);

            // The validity function also updates the container as a side effect; for example, "42"
            // within the bounds stores 42 and reports valid.
            ValueRule = this.ValidationRule(viewModel => viewModel.Value,
                value =>
                {
                    // Empty text counts as valid and clears the stored number, so no old number
                    // outlives cleared text.
                    if (string.IsNullOrEmpty(value))
                    {
                        _propertyIsolationContainer.Value = null;
                        return true;
                    }

                    var result = _integerResultExpressionEvaluator.Parse(value);
                    if (result.Succeeded)
                    {
                        // When the parse fails, the container keeps its previous number and only
                        // validity turns false.
                        _propertyIsolationContainer.Value = result.Number;
                    }
                    return result.Succeeded;
                },
                value =>
                {
                    // The text is parsed again to learn why it failed, and each reason maps to a
                    // localized message. The min and max messages include the evaluator's bounds,
                    // and an unknown reason yields no message.
                    var result = _integerResultExpressionEvaluator.Parse(value);
                    switch (result.ErrorReason)
                    {
                        case IntegerResultExpressionEvaluator.ErrorReason.SystemLimit:
                        return ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageSystemLimit;
                        case IntegerResultExpressionEvaluator.ErrorReason.MinLimit:
                        return string.Format(ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageMinLimit, _integerResultExpressionEvaluator.MinValue);
                        case IntegerResultExpressionEvaluator.ErrorReason.MaxLimit:
                        return string.Format(ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageMaxLimit, _integerResultExpressionEvaluator.MaxValue);
                        case IntegerResultExpressionEvaluator.ErrorReason.InvalidInput:
                        return ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageInvalidInput;
                        default: return null;
                    }
                });
        }

        /// <summary>
        /// The private setter is reached through SetValue, SetValueFromHistory and the binding from
        /// the container's number.
        /// </summary>
        [Reactive]
        public string Value { get; private set; }
        public ValidationHelper ValueRule { get; }

        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        /// <summary>
        /// Skip(1) drops the value WhenAnyValue emits on subscription. Only changes to the parsed
        /// number count, so typing text that does not parse raises nothing.
        /// </summary>
        protected override IObservable<Unit> ValueChanged => this.WhenAnyValue(x => x._propertyIsolationContainer.Value).Skip(1).Select(_ => Unit.Default);

        protected override bool ShouldAutoResetDataInputInfoOnValueChanged => false;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // HasValue becomes true only when the text is non-empty and the validation context
            // reports valid at the same time.
            this.WhenAnyValue(x => x.Value).Select(t => !string.IsNullOrEmpty(t))
            .CombineLatest(this.IsValid(), (hasValue, isValid) => hasValue && isValid)
            .BindTo(this, t => t.HasValue).DisposeWith(disposables);

            // Copies the parsed number back into the text on the main thread, so the text takes
            // the number's ToString form. A null number is filtered out, so clearing the number
            // never wipes the text.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Value).Select(v => v?.ToString())
            .Where(s => !string.IsNullOrEmpty(s))
            .BindTo(this, t => t.Value, scheduler: SchedulerProvider.MainThreadScheduler)
            .DisposeWith(disposables);

            this.WhenAnyValue(
                x => x.IssueFieldTemplate.Property, 
                x => x.IssueFieldTemplate.MetaData, 
                (p, m) => new { FieldProperty = p, IntegerMetadata = m as IReadOnlyIntegerFieldTemplateMetaData })
            .Select(x =>
            {
                // With neither bound only the property name is shown; for example, Min 1 and Max
                // 10 give the min-and-max message with the name, 1 and 10; a single bound uses its
                // own message.
                if (x.IntegerMetadata?.Min == null && x.IntegerMetadata?.Max == null)
                {
                    return x.FieldProperty;
                }

                if (x.IntegerMetadata?.Min != null && x.IntegerMetadata?.Max != null)
                {
                    return string.Format(Strings.FieldEditNumberWithMinAndMaxRangeMessage, x.FieldProperty, x.IntegerMetadata?.Min, x.IntegerMetadata?.Max);
                }

                return x.IntegerMetadata?.Min != null
                    ? string.Format(Strings.FieldEditNumberWithMinRangeMessage, x.FieldProperty, x.IntegerMetadata?.Min)
                    : string.Format(Strings.FieldEditNumberWithMaxRangeMessage, x.FieldProperty, x.IntegerMetadata?.Max);
            })
            .BindTo(this, t => t.FieldLabel, scheduler: SchedulerProvider.MainThreadScheduler)
            .DisposeWith(disposables);
        }
        /// <summary>
        /// Returns false only for null history. Otherwise it returns true even when no integer can
        /// be extracted, in which case only the text changes.
        /// </summary>
        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory == null)
            {
                return false;
            }

            // Setting the raw text first runs the validation rule on it, and that can already
            // update the container before the extracted value is written.
            Value = issueFieldHistory.RawValue;
            if (IssueFieldTemplateHelper.TryExtractFieldHistoryValue<int?>(IssueFieldTemplate, issueFieldHistory, out var integerData))
            {
                _propertyIsolationContainer.Value = integerData;
            }
            return true;
        }

        /// <summary>
        /// Runs on the main thread and suspends the base class's reset observers, so the text and
        /// its data input info are set together.
        /// </summary>
        internal void SetValue(string value, IDataInputInfo dataInputInfo) => SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
        {
            using (SuspendValueChangedResetObservers())
            {
                Value = value;
                IsolationContainer.DataInputInfo = dataInputInfo;
            }
        });

        private readonly IntegerResultExpressionEvaluator _integerResultExpressionEvaluator;

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            // Invalid text never produces history.
            if (!ValueRule.IsValid)
            {
                return false;
            }

            // Only the text and the metadata are compared with the latest history; the number is
            // discarded.
            var (fieldHistoryValue, _, metaData) = ExtractFieldValue();

            // 値とメタデータが変更されてない場合、変更できる状態にはない
            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, fieldHistoryValue)
                && AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData, metaData))
            {
                return false;
            }

            return true;
        }

        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            // CanGenerateIssueFieldHistoryInfo calls ExtractFieldValue again, so the metadata
            // factory is called twice on this path.
            var (fieldHistoryValue, fieldValue, metaData) = ExtractFieldValue();
            if (!CanGenerateIssueFieldHistoryInfo())
            {
                return null;
            }

            // For empty text, nothing is recorded if there was never any history; otherwise an
            // empty record clears the earlier value.
            if (string.IsNullOrEmpty(fieldHistoryValue))
            {
                return IsolationContainer.LatestFieldHistory == null ? null : GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }

            // The record stores the text Value, not the parsed number.
            return new StringBasedIssueFieldHistoryInfo(
                IssueFieldTemplate,
                fieldHistoryValue,
                metaData);
        }

        private (string fieldHistoryValue, int? fieldValue, IReadOnlyIntegerIssueFieldHistoryMetaData metaData) ExtractFieldValue()
        {
            // The metadata comes from the data input and computation info held in the base
            // isolation container.
            var metaData = IssueFieldHistoryMetaDataFactory.CreateReadOnlyIntegerIssueFieldHistoryMetaData(
                IsolationContainer.DataInputInfo,
                IsolationContainer.ComputationInfo);
            return
            (
                Value,
                _propertyIsolationContainer.Value,
                metaData
            );
        }
    }
}
