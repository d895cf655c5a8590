/*
 * Edits a decimal issue field. The user's text is kept in Value, and validation parses it against
 * the template's Min, Max and DecimalPlaces. Each successful parse stores the number in a separate
 * reactive container, and an empty entry clears it. Once activated, the view model watches that
 * number and the focus state, and rewrites the text in the template's serialized form whenever
 * focus is lost and the input is valid. History entries are built from the formatted number, not
 * the raw text, and are only produced when the value or input metadata differs from the latest
 * history.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.DataInput;
using ApplicationService.Resources.i18n;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive;
using Common.Reactive.Extensions;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.ViewModel.Common.InputMethod;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    using Resource = global::Presentation.Resources.i18n.Strings;

    public class IssueEditDecimalFieldViewModel : IssueEditFocusableFieldViewModel, IValidatableViewModel
    {
        /// <summary>
        /// Built once from the template's limits. Both the validity check and the error-message
        /// selector call its Parse.
        /// </summary>
        private readonly DecimalResultExpressionEvaluator _decimalResultExpressionEvaluator;
        private readonly IInputMethod<(string Content, DataInputInfo DataInputInfo)> _valueInputMethod;
        /// <summary>
        /// Holds the parsed decimal apart from the editable text, so the number only changes on a
        /// successful parse or an empty entry.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        #region View Model property(ies) & command(s)

        [Reactive]
        public string Value { get; set; }

        [Reactive]
        public IInputMethod<(string Content, DataInputInfo DataInputInfo)> ValueInputMethod { get; private set; }

        #endregion

        #region Validation Rule(s)

        public ValidationHelper ValueRule { get; }

        #endregion

        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        /// <summary>
        /// Emits only while unfocused, when the text differs from the last emitted text. Skip(1)
        /// drops the initial snapshot. Edits made while focused surface once focus leaves, and only
        /// if the final text is new.
        /// </summary>
        protected override IObservable<Unit> ValueChanged => ObservableEx.CombineLatest(
                this.WhenAnyValue(x => x._propertyIsolationContainer.Value, x => x.Value, (x, y) => y).Skip(1),
                this.WhenAnyValue(x => x.IsFocused))
            .Where(x => !x.Item2)
            .DistinctUntilChanged(x => x.Item1)
            .ToUnit();

        protected override bool ShouldAutoResetDataInputInfoOnValueChanged => false;

        public IssueEditDecimalFieldViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate,
            IInputMethod<(string Content, DataInputInfo DataInputInfo)> valueInputMethod) :
            base(logger,
                schedulerProvider,
                eventTracker,
                errorTracker,
                issueEditFieldViewModelDelegate,
                issueFieldTemplateHelper,
                issueFieldHistoryMetaDataFactory,
                issueFieldTemplate)
        {
            valueInputMethod.AssertNotNull(nameof(valueInputMethod));

            _valueInputMethod = valueInputMethod;
            _propertyIsolationContainer = new PropertyIsolationContainer();

            var template = issueFieldTemplate.MetaData as IDecimalFieldTemplateMetaData;
            // The template's metadata is read as decimal metadata here; Min, Max and DecimalPlaces
            // set the evaluator's accepted range and precision.
            _decimalResultExpressionEvaluator = new DecimalResultExpressionEvaluator(template.Min, template.Max, (uint?)template.DecimalPlaces);

            ValueRule = this.ValidationRule(viewModel => viewModel.Value,
                value =>
                {
                    // An empty entry counts as valid and clears the parsed number, so the field
                    // can be blanked.
                    if (string.IsNullOrEmpty(value))
                    {
                        _propertyIsolationContainer.Value = null;

                        return true;
                    }
                    // The number is stored only on success. Invalid text leaves the previously
                    // parsed number in place.
                    var result = _decimalResultExpressionEvaluator.Parse(value);
                    if (result.Succeeded)
                    {
                        _propertyIsolationContainer.Value = result.Number;
                    }

                    return result.Succeeded;
                },
                value =>
                {
                    // The text is parsed again to pick a message from the failure reason; a
                    // successful parse falls through to default and yields no message.
                    var result = _decimalResultExpressionEvaluator.Parse(value);

                    switch (result.ErrorReason)
                    {
                        case DecimalResultExpressionEvaluator.ErrorReason.SystemLimit:
                            return global::ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageSystemLimit;
                        case DecimalResultExpressionEvaluator.ErrorReason.MinLimit:
                            return string.Format(global::ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageMinLimit, _decimalResultExpressionEvaluator.MinValue);
                        case DecimalResultExpressionEvaluator.ErrorReason.MaxLimit:
                            return string.Format(global::ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageMaxLimit, _decimalResultExpressionEvaluator.MaxValue);
                        case DecimalResultExpressionEvaluator.ErrorReason.InvalidInput:
                            return global::ApplicationService.Resources.i18n.Strings.DataInputDecimalDialogErrorMessageInvalidInput;
                        default:
                            return null;
                    }
                });
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // HasValue requires both non-empty text and a passing validation, so invalid text
            // never counts as a value.
            this.WhenAnyValue(x => x.Value)
                .Select(t => !string.IsNullOrEmpty(t))
                .CombineLatest(this.IsValid(),
                    (hasValue, isValid) => hasValue && isValid)
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);

            // A non-editable field exposes no input method. The binding is observed on the main
            // thread because the view reads this property.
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
                .DisposeWith(disposables);

            // When focus is lost, the text is replaced by the serialized form of the parsed
            // number, or left as typed if validation fails so the user can still see and fix the
            // error. For example, a valid entry is rewritten through Format, and null formats to
            // whatever the helper produces for an empty value.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Value, x => x.IsFocused, (value, isFocused) => new { value, isFocused })
                .Where(x => !x.isFocused)
                .DistinctUntilChanged(x => x.value)
                .Select(x => !ValidationContext.IsValid ? Value : Format(x.value))
                .BindTo(this,
                    t => t.Value,
                    SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            // Builds the label from the property name plus whichever of Min and Max are set,
            // choosing one of three range messages, or the bare name when neither is set.
            this.WhenAnyValue(x => x.IssueFieldTemplate.Property,
                    x => x.IssueFieldTemplate.MetaData,
                    (p, m) => new {property = p, metadata = m as IDecimalFieldTemplateMetaData})
                .Select(x =>
                {
                    if (x.metadata?.Min == null &&
                        x.metadata?.Max == null)
                    {
                        return x.property;
                    }

                    if (x.metadata?.Min != null &&
                        x.metadata?.Max != null)
                    {
                        return string.Format(Resource.FieldEditNumberWithMinAndMaxRangeMessage, x.property,
                            x.metadata?.Min, x.metadata?.Max);
                    }

                    if (x.metadata?.Min != null)
                    {
                        return string.Format(Resource.FieldEditNumberWithMinRangeMessage, x.property, x.metadata?.Min);
                    }

                    return string.Format(Resource.FieldEditNumberWithMaxRangeMessage, x.property, x.metadata?.Max);
                })
                .BindTo(this,
                    t => t.FieldLabel,
                    SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);

            // Item2 carries the content tuple from the input method. Null or unchanged content is
            // ignored, so repeated emissions do not overwrite the input info.
            _valueInputMethod.Data
                .Subscribe(x =>
                {
                    var data = x.Item2;
                    if (data.Content == null ||
                        data.Content == Value)
                    {
                        return;
                    }

                    SetValue(data.Content, data.DataInputInfo);
                })
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Restores the raw history text. The parsed number is set only if the helper can extract a
        /// decimal, yet the method still returns true when extraction fails.
        /// </summary>
        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory == null)
            {
                return false;
            }

            Value = issueFieldHistory.RawValue;

            if (IssueFieldTemplateHelper.TryExtractFieldHistoryValue<decimal?>(IssueFieldTemplate, issueFieldHistory, out var d))
            {
                _propertyIsolationContainer.Value = d;
            }

            return true;
        }

        #region Issue Field History

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            // Invalid text never produces history.
            if (!ValueRule.IsValid)
            {
                return false;
            }

            (string value, decimal? number, IDecimalIssueFieldHistoryMetaData metaData) = ExtractFieldValue();

            // Compares the formatted number and fresh metadata with the latest history, so an edit
            // that formats to the same value with the same metadata creates no new entry.
            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, value) &&
                AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData, metaData))
            {
                return false;
            }

            return true;
        }

        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            (string value, decimal? number, IDecimalIssueFieldHistoryMetaData metaData) = ExtractFieldValue();

            // Extraction runs first, and the same check is then repeated through
            // CanGenerateIssueFieldHistoryInfo.
            if (!CanGenerateIssueFieldHistoryInfo())
            {
                return null;
            }

            // An empty value produces an empty history entry only when there is earlier history to
            // clear; with none, nothing is recorded.
            if (string.IsNullOrEmpty(value))
            {
                return IsolationContainer.LatestFieldHistory == null
                    ? null
                    : GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }

            return new StringBasedIssueFieldHistoryInfo(IssueFieldTemplate,
                value,
                metaData);
        }

        #endregion

        #region Internal Set

        internal void SetValue(string value, IDataInputInfo dataInputInfo)
        {
            // Both assignments run on the main thread inside the scope returned by
            // SuspendValueChangedResetObservers, so the supplied input info is set in the same
            // step as the text.
            SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
            {
                using (SuspendValueChangedResetObservers())
                {
                    Value = value;
                    IsolationContainer.DataInputInfo = dataInputInfo;
                }
            });
        }

        #endregion

        #region Private
        /// <summary>
        /// The value string is the serialized parsed number, not Value itself, so history keeps the
        /// template's canonical form.
        /// </summary>
        private (string value, decimal? number, IDecimalIssueFieldHistoryMetaData metaData) ExtractFieldValue() => (Format(_propertyIsolationContainer.Value), _propertyIsolationContainer.Value, IssueFieldHistoryMetaDataFactory.CreateDecimalIssueFieldHistoryMetaData(IsolationContainer.DataInputInfo, IsolationContainer.ComputationInfo));

        private string Format(decimal? d) => IssueFieldTemplateHelper.SerializeFieldHistoryValue(IssueFieldTemplate, d);

        #endregion

        /// <summary>
        /// Reactive so that WhenAnyValue observers on Value fire each time a parse stores or clears
        /// the number.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public decimal? Value { get; set; }
        }
    }
}
