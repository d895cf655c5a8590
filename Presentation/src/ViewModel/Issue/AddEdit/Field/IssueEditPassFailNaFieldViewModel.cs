/*
 * Backs a pass/fail/N/A issue field in the add/edit flow: the user steps through values with a
 * command, and the view model turns the current choice into field-history records for saving.
 * Value holds the unqualified PassFailNa enum, which is converted to and from the business
 * PassFailNa when history is read and when the value is serialized. SetValueFromHistory fills
 * Value from a stored entry. CanGenerateIssueFieldHistoryInfo and GenerateIssueFieldHistoryInfo
 * both rebuild the serialized value and metadata through ExtractFieldValue and compare them with
 * the latest history held in the base class's IsolationContainer.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension.Entity.Common;
using Presentation.ViewModel.Common;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditPassFailNaFieldViewModel : BaseIssueEditFieldViewModel
    {
        private readonly ReactiveCommand<Unit, Unit> _changeStateCommand;
        private readonly IEnumConverter<Business.Contract.Model.Common.PassFailNa> _passFailNaEnumConverter;

        /// <summary>
        /// Current choice; PassFailNa.None counts as no value, both for HasValue and when a stored
        /// entry cannot be read.
        /// </summary>
        [Reactive] public PassFailNa Value { get; internal set; }

        public ReactiveCommand<Unit, Unit> ChangeStateCommand => _changeStateCommand;

        /// <summary>
        /// WhenAnyValue emits the current value on subscription, so Skip(1) stops that initial
        /// value from being reported as an edit; only later assignments signal a change.
        /// </summary>
        protected override IObservable<Unit> ValueChanged => this.WhenAnyValue(x => x.Value).Skip(1)
            .Select(_ => Unit.Default);

        public IssueEditPassFailNaFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            Business.Contract.Factory.Issue.Field.History.MetaData.IIssueFieldHistoryMetaDataFactory
                issueFieldHistoryMetaDataFactory, IIssueFieldTemplate issueFieldTemplate,
            IEnumConverter<Business.Contract.Model.Common.PassFailNa> passFailNaEnumConverter) : base(logger,
            schedulerProvider, eventTracker, errorTracker, issueEditFieldViewModelDelegate, issueFieldTemplateHelper,
            issueFieldHistoryMetaDataFactory, issueFieldTemplate)
        {
            passFailNaEnumConverter.AssertNotNull(nameof(passFailNaEnumConverter));

            _passFailNaEnumConverter = passFailNaEnumConverter;

            // Each run replaces Value with whatever GetNextValue returns for it; the command can
            // run only while IsEditable is true.
            _changeStateCommand = ReactiveCommand.Create(() => { Value = Value.GetNextValue(); },
                this.WhenAnyValue(x => x.IsEditable));
        }

        protected override void WhenActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Keeps HasValue in step with Value while the view model is active; the subscription
            // ends when the activation disposables are disposed.
            this.WhenAnyValue(x => x.Value).Select(v =>
                    v != PassFailNa.None)
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Returns false only for a null entry; any non-null entry is taken as handled, even one
        /// whose value cannot be extracted.
        /// </summary>
        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory == null)
                return false;

            if (IssueFieldTemplateHelper.TryExtractFieldHistoryValue(IssueFieldTemplate, issueFieldHistory,
                out Business.Contract.Model.Common.PassFailNa val))
            {
                Value = val.ToPresentationEnumType();
            }
            else
            {
                // A stored value that cannot be extracted resets the field to None rather than
                // keeping the previous choice.
                Value = PassFailNa.None;
            }

            return true;
        }

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            (string value, PassFailNa valueEnum, IPassFailNaIssueFieldHistoryMetaData metaData) = ExtractFieldValue();

            // Nothing new is recorded only when both the serialized value and the metadata match
            // the latest history; a changed value with equal metadata, or the reverse, still
            // returns true.
            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, value) &&
                AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData, metaData))
                return false;

            return true;
        }

        internal override Business.Contract.Service.Issue.IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            (string value, PassFailNa valueEnum, IPassFailNaIssueFieldHistoryMetaData metaData) = ExtractFieldValue();

            if (!CanGenerateIssueFieldHistoryInfo())
                return null;

            // An empty serialized value means the field is being cleared: with no earlier history
            // there is nothing to clear, so null is returned; otherwise the base builds an empty
            // entry that replaces the last one.
            if (string.IsNullOrEmpty(value))
            {
                if (IsolationContainer.LatestFieldHistory == null)
                    return null;

                return GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }

            return new Business.Contract.Service.Issue.StringBasedIssueFieldHistoryInfo(IssueFieldTemplate,
                value, metaData);
        }

        private (string value, PassFailNa valueEnum, IPassFailNaIssueFieldHistoryMetaData metaData)
            ExtractFieldValue()
        {
            // Value is converted to the business enum first, so the stored string follows the
            // template helper's serialization for that type.
            var val =
                IssueFieldTemplateHelper.SerializeFieldHistoryValue(IssueFieldTemplate, Value.ToBusinessEnumType());
            // This metadata is built from the data input info alone; the read-only date fields
            // also pass the value and computation info.
            var md = IssueFieldHistoryMetaDataFactory.CreatePassFailNaIssueFieldHistoryMetaData(IsolationContainer.DataInputInfo);

            return (val, Value, md);
        }
    }
}
