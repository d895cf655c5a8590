/*
 * Checkbox field whose checked state maps to the template's attribute value when checked and to an
 * empty string when unchecked. ChangeStateCommand toggles IsChecked while the field is editable.
 * Each toggle after the first emitted state counts as a ValueChanged event for the base class.
 * History is restored by comparing RawValue with the template value. The history info to commit is
 * built from the serialized value and checkbox metadata, and compared with the latest history
 * first.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;

using ReactiveUI.Fody.Helpers;
using ReactiveUI;

using Common.Contract.Logger;
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Issue.Field;

using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Service.Issue;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditCheckboxFieldViewModel : BaseIssueEditFieldViewModel
    {
        #region construction

        public IssueEditCheckboxFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate
        )
            : base(logger, schedulerProvider, eventTracker, errorTracker, issueEditFieldViewModelDelegate, issueFieldTemplateHelper, issueFieldHistoryMetaDataFactory, issueFieldTemplate)
        {
            // The command can execute only while IsEditable is true. Each run flips IsChecked
            // once.
            _changeStateCommand = ReactiveCommand.Create(() =>
            {
                IsChecked = !IsChecked;
            },
            this.WhenAnyValue(x => x.IsEditable));
        }

        #endregion // construction

        #region class members

        #region fields

        private readonly ReactiveCommand<Unit, Unit> _changeStateCommand;

        #endregion // fields

        #endregion //class members

        #region properties

        #region observable properties
        [Reactive]
        public bool IsChecked
        {
            get;
            internal set;
        }
        #endregion // observable properties

        public ReactiveCommand<Unit, Unit> ChangeStateCommand => _changeStateCommand;

        #region protected properties

        protected override IObservable<Unit> ValueChanged
        {
            get
            {
                return this
                    .WhenAnyValue(x => x.IsChecked)
                    .Skip(1)
                    .Select(_ => Unit.Default);
            }
        }

        #endregion // protected properties

        #endregion //properties

        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            // A null history leaves IsChecked as it is and reports that nothing was restored.
            if (issueFieldHistory == null)
            {
                return false;
            }

            // Any RawValue other than the template's checked value, empty included, leaves the box
            // unchecked.
            IsChecked = issueFieldHistory.RawValue == IssueFieldTemplate.FieldBox.Attributes.Value.Value;
            return true;
        }

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            var (fieldValue, metaData) = ExtractFieldValue();
            // Nothing is to be committed only when both the serialized value and the checkbox
            // metadata match the latest history.
            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, fieldValue) &&
                AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData, metaData))
            {
                return false;
            }

            return true;
        }

        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            var (fieldValue, metaData) = ExtractFieldValue();

            if (!CanGenerateIssueFieldHistoryInfo())
            {
                return null;
            }

            // An unchecked box with no earlier history has nothing to clear, so null is returned.
            // With earlier history, an empty entry is committed instead.
            if (string.IsNullOrEmpty(fieldValue))
            {
                if (IsolationContainer.LatestFieldHistory == null)
                {
                    return null;
                }

                return GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }

            return new StringBasedIssueFieldHistoryInfo(IssueFieldTemplate, fieldValue, metaData);
        }

        #region private methods

        private (string fieldValue, ICheckboxIssueFieldHistoryMetaData metaData) ExtractFieldValue()
        {
            // The raw checked value goes through the template helper, so the value compared and
            // committed is the serialized form.
            var valueToCommit = IsChecked ? IssueFieldTemplate.FieldBox.Attributes.Value.Value : string.Empty;

            var committableValue = IssueFieldTemplateHelper.SerializeFieldHistoryValue(IssueFieldTemplate, valueToCommit);
            var metaData = IssueFieldHistoryMetaDataFactory.CreateCheckboxIssueFieldHistoryMetaData(IsolationContainer.DataInputInfo);

            return (committableValue, metaData);
        }
        #endregion // private methods
    }
}
