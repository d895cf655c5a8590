/*
 * Backs an editable text issue field. The committed value lives in a nested reactive container,
 * and Text is the copy shown to the view. Input from the input method's Data stream goes through
 * SetText into the container first, then into Text and the data input info on the main thread.
 * Value changes reach the base class only while the field is unfocused. On save, the serialized
 * container text and its metadata are compared with the latest history entry to decide whether a
 * new record is needed.
 */
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.ViewModel.Common.InputMethod;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditTextFieldViewModel :
        IssueEditFocusableFieldViewModel,
        IMultiLineTextField
    {
        /// <summary>
        /// Holds the raw value apart from the displayed Text; history restores and SetText write
        /// here, and ValueChanged, HasValue and history extraction read from here.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        private readonly IInputMethod<(string value, DataInputInfo inputInfo)> _textInputMethod;

        [Reactive]
        public string Text { get; private set; }

        [Reactive]
        public IInputMethod<(string value, DataInputInfo inputInfo)> TextInputMethod { get; private set; }

        public bool IsMultiLine { get; }

        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        /// <summary>
        /// Skip(1) drops the value present at subscription. CombineLatest also fires on focus
        /// changes, so text typed while focused is held back and emitted once IsFocused turns
        /// false. DistinctUntilChanged suppresses a blur that leaves the text unchanged.
        /// </summary>
        protected override IObservable<Unit> ValueChanged => this
                .WhenAnyValue(x => x._propertyIsolationContainer.Text)
                .Skip(1)
                .CombineLatest(
                    this.WhenAnyValue(x => x.IsFocused),
                    (text, isFocused) => (text, isFocused))
                .Where(x => !x.isFocused)
                .Select(x => x.text)
                .DistinctUntilChanged()
                .ToUnit();

        /// <summary>
        /// SetText assigns DataInputInfo itself, together with the text, inside
        /// SuspendValueChangedResetObservers.
        /// </summary>
        protected override bool ShouldAutoResetDataInputInfoOnValueChanged => false;

        public IssueEditTextFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate,
            IInputMethod<(string value, DataInputInfo inputInfo)> textInputMethod
        )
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
            textInputMethod.AssertNotNull(nameof(textInputMethod));

            _propertyIsolationContainer = new PropertyIsolationContainer();
            _textInputMethod = textInputMethod;
            // The template's metadata must implement ITextFieldTemplateMetaData; any other type
            // makes the as-cast null, and this access throws.
            IsMultiLine = (IssueFieldTemplate.MetaData as ITextFieldTemplateMetaData).MultiLine;
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // HasValue follows the container rather than Text, so a value restored from history
            // counts before Text is refreshed.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Text)
                .Select(t => !string.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x.IsEditable)
                .Select(
                    isEditable =>
                    {
                        // While the field is not editable, TextInputMethod is null.
                        if (!isEditable) { return null; }
                        return _textInputMethod;
                    })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.TextInputMethod)
                .DisposeWith(disposables);

            // Text is copied from the container once per activation, which picks up a value
            // restored from history earlier; after that, container writes reach Text only through
            // SetText.
            Text = _propertyIsolationContainer.Text;
            _textInputMethod.Data
                            .Subscribe(x =>
                            {
                                var (value, inputInfo) = x.Item2;
                                // Null input is ignored, and so is input equal to the displayed
                                // Text, so echoing the current text back does not overwrite its
                                // input info.
                                if (value == null || value == Text) { return; }
                                SetText(value, inputInfo);
                            })
                            .DisposeWith(disposables);
        }

        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            // A null history is reported as not applied. Otherwise only the container is written,
            // and Text catches up at the next activation.
            if (issueFieldHistory == null) { return false; }

            _propertyIsolationContainer.Text = issueFieldHistory.RawValue;
            return true;
        }

        internal void SetText(string text, IDataInputInfo dataInputInfo)
        {
            // The container is written on the calling thread, so ValueChanged and history
            // extraction see the new value at once; only the view-bound state is moved to the main
            // thread.
            _propertyIsolationContainer.Text = text;
            SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
            {
                using (SuspendValueChangedResetObservers())
                {
                    Text = text;
                    IsolationContainer.DataInputInfo = dataInputInfo;
                }
            });
        }

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            var (value, metaData) = ExtractFieldValue();

            // The check returns false only when both the serialized value and the text metadata
            // match the latest history entry.
            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, value) &&
                AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData, metaData)
            )
            {
                return false;
            }

            return true;
        }

        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            var (value, metaData) = ExtractFieldValue();

            // Empty text with no earlier history yields null because there is nothing to clear.
            // Empty text over existing history yields an empty-field record.
            if (!CanGenerateIssueFieldHistoryInfo()) { return null; }

            if (string.IsNullOrEmpty(value))
            {
                if (IsolationContainer.LatestFieldHistory == null) { return null; }
                return GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }

            return new StringBasedIssueFieldHistoryInfo(IssueFieldTemplate, value, metaData);
        }

        private (string value, ITextIssueFieldHistoryMetaData metaData) ExtractFieldValue()
        {
            var value = _propertyIsolationContainer.Text;
            var metaData = IssueFieldHistoryMetaDataFactory.CreateTextIssueFieldHistoryMetaData(
                IsolationContainer.DataInputInfo,
                IsolationContainer.ComputationInfo);
            // The value is serialized through the template helper, so comparisons with history use
            // the same form that gets stored.
            return (value: IssueFieldTemplateHelper.SerializeFieldHistoryValue(IssueFieldTemplate, value), metaData);
        }

        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public string Text { get; set; }
        }
    }
}
