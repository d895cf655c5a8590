/*
 * Edits a read-only text issue field whose Text is set from history or by SetText together with
 * its data input info. The multi-line flag is read once from the template metadata when the view
 * model is built. History records hold the Text serialized by the template helper plus metadata.
 * They are produced only when the template has no preset and the value or metadata differs from
 * the latest history.
 */
using System;
using ApplicationService.DataInput;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Preset;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using System.Reactive.Linq;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditReadOnlyTextFieldViewModel : BaseIssueEditFieldViewModel, IMultiLineTextField
    {
        public IssueEditReadOnlyTextFieldViewModel(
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
            // The metadata is expected to be IReadOnlyTextFieldTemplateMetaData, and MultiLine is
            // read once here and never re-read.
            var metadata = IssueFieldTemplate.MetaData as IReadOnlyTextFieldTemplateMetaData;
            IsMultiLine = metadata.MultiLine;
        }

        [Reactive]
        public string Text { get; private set; }

        public virtual bool IsMultiLine { get; }

        /// <summary>
        /// Skip(1) ignores the value emitted on subscription, so only later Text changes raise
        /// ValueChanged.
        /// </summary>
        protected override IObservable<Unit> ValueChanged => this.WhenAnyValue(x => x.Text).Skip(1).Select(_ => Unit.Default);

        protected override bool ShouldAutoResetDataInputInfoOnValueChanged => false;

        /// <summary>
        /// Returns false for null history. If the template metadata is not text metadata, Text is
        /// left unchanged but true is still returned.
        /// </summary>
        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory == null)
            {
                return false;
            }

            if (IssueFieldTemplate.MetaData is IReadOnlyTextFieldTemplateMetaData metaData)
            {
                if (metaData.Preset is ITextPreset textPreset)
                {
                    //テキストフィールドでは入力形式プレセットのみ復元対応
                    if (textPreset.ContentType != PresetContentType.Text)
                    {
                        return false;
                    }
                    // A text preset restores its own Value, not the history's raw value.
                    Text = textPreset.Value;
                }
                else
                {
                    Text = issueFieldHistory.RawValue;
                }
            }
            return true;
        }
        /// <summary>
        /// Runs on the main thread with the base reset observers suspended while the text and its
        /// data input info are set together.
        /// </summary>
        internal void SetText(string text, IDataInputInfo dataInputInfo) => SchedulerProvider.ExecuteOnMainThreadImmediatly(() =>
        {
            using (SuspendValueChangedResetObservers())
            {
                Text = text;
                IsolationContainer.DataInputInfo = dataInputInfo;
            }
        });

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            if ((IssueFieldTemplate.MetaData is IReadOnlyTextFieldTemplateMetaData metaData && metaData?.Preset != null))
            {
                //プレセットを使う場合はアクションプリセットのみ履歴対象
                return false;
            }
            // The second name is needed because metaData is already bound by the pattern above.
            var (fieldHistoryValue, metaData2) = ExtractFieldValue();

            // 値とメタデータが変更されてない場合、変更できる状態にはない
            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, fieldHistoryValue)
                && AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData, metaData2))
            {
                return false;
            }

            return true;
        }

        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            // The values are extracted before the check, and the check extracts them again.
            var (fieldValue, metaData) = ExtractFieldValue();
            if (!CanGenerateIssueFieldHistoryInfo())
            {
                return null;
            }

            // The emptiness test applies to the serialized value. Without earlier history nothing
            // is recorded, and otherwise an empty record clears the earlier value.
            if (string.IsNullOrEmpty(fieldValue))
            {
                return IsolationContainer.LatestFieldHistory == null ? null : GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }

            return new StringBasedIssueFieldHistoryInfo(
                IssueFieldTemplate,
                fieldValue,
                metaData);
        }

        private (string fieldValue, IReadOnlyTextIssueFieldHistoryMetaData metaData) ExtractFieldValue()
        {
            // Text is serialized through the template helper, so the value compared with the
            // latest history is in history form.
            var fieldValue = Text;
            var metaData = IssueFieldHistoryMetaDataFactory.CreateReadOnlyTextIssueFieldHistoryMetaData(
                IsolationContainer.DataInputInfo,
                IsolationContainer.ComputationInfo);
            return
            (
                IssueFieldTemplateHelper.SerializeFieldHistoryValue<string>(IssueFieldTemplate, fieldValue),
                metaData
            );
        }
    }
}
