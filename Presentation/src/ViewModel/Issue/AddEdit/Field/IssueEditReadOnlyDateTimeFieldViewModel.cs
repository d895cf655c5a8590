/*
 * Shows a read-only date-and-time issue field and turns it into field-history records. A nested
 * reactive container keeps the typed nullable DateTime; during activation, each change is
 * serialized by the field template and bound to the string DateTime property on the main-thread
 * scheduler, and that string decides HasValue. Loading history writes the raw text straight to the
 * display and, if the template can parse it, the typed value to the container. Before saving,
 * ExtractFieldValue rebuilds the serialized text and metadata, which embeds the typed value, and
 * these are compared with the latest history entry to decide whether a new record is needed.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditReadOnlyDateTimeFieldViewModel : BaseIssueEditFieldViewModel
    {
        /// <summary>
        /// Separates the typed value from its text so change tracking and history comparison use
        /// the parsed DateTime, not the display string.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public DateTime? DateTime { get; set; }
        }

        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        /// <summary>
        /// Formatted text for the view; an empty or null string makes HasValue false.
        /// </summary>
        [Reactive]
        public string DateTime { get; private set; }

        /// <summary>
        /// Exposes the typed container to code in the same assembly.
        /// </summary>
        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        /// <summary>
        /// WhenAnyValue fires once with the starting value; Skip(1) keeps that from counting as a
        /// user change.
        /// </summary>
        protected override IObservable<Unit> ValueChanged =>
            this.WhenAnyValue(x => x._propertyIsolationContainer.DateTime).Skip(1).Select(_ => Unit.Default);

        public IssueEditReadOnlyDateTimeFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            Business.Contract.Factory.Issue.Field.History.MetaData.IIssueFieldHistoryMetaDataFactory
                issueFieldHistoryMetaDataFactory, IIssueFieldTemplate issueFieldTemplate) : base(logger,
            schedulerProvider, eventTracker, errorTracker, issueEditFieldViewModelDelegate, issueFieldTemplateHelper,
            issueFieldHistoryMetaDataFactory, issueFieldTemplate)
        {
            _propertyIsolationContainer = new PropertyIsolationContainer();
        }

        protected override void WhenActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            this.WhenAnyValue(x => x.DateTime).Select(t => !string.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);

            // Format serializes the typed value the same way history values are serialized, so
            // shown and stored text agree.
            this.WhenAnyValue(x => x._propertyIsolationContainer.DateTime).Select(Format)
                .BindTo(this, t => t.DateTime, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory == null)
                return false;

            // Displayed as stored even if unparseable; a successful parse below lets the binding
            // overwrite it with the formatted value.
            DateTime = issueFieldHistory.RawValue;

            // When extraction fails, the container keeps its earlier value, so later saves compare
            // against that value.
            if (IssueFieldTemplateHelper.TryExtractFieldHistoryValue(IssueFieldTemplate, issueFieldHistory,
                out DateTime? val))
            {
                _propertyIsolationContainer.DateTime = val;
            }

            return true;
        }

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            (string value, DateTime? valueDateTime, IReadOnlyDateTimeIssueFieldHistoryMetaData metaData) =
                ExtractFieldValue();

            // A new record is needed when either the serialized text or the metadata, whose
            // DateTime is checked by the override below, differs from the latest history.
            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, value) &&
                AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData, metaData))
                return false;

            return true;
        }

        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            (string value, DateTime? valueDateTime, IReadOnlyDateTimeIssueFieldHistoryMetaData metaData) =
                ExtractFieldValue();

            // Extraction runs first, then the same comparison as CanGenerateIssueFieldHistoryInfo;
            // an unchanged field yields null.
            if (!CanGenerateIssueFieldHistoryInfo())
                return null;

            // Empty text clears the field: null when no earlier history exists, otherwise an empty
            // entry from the base.
            if (string.IsNullOrEmpty(value))
            {
                if (IsolationContainer.LatestFieldHistory == null)
                    return null;

                return GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }

            return new StringBasedIssueFieldHistoryInfo(IssueFieldTemplate, value, metaData);
        }

        protected override bool AreSameFieldHistoryMetaData(IIssueFieldHistoryMetaData currentIssueFieldHistoryMetaData,
            IIssueFieldHistoryMetaData newIssueFieldHistoryMetaData)
        {
            if (!base.AreSameFieldHistoryMetaData(currentIssueFieldHistoryMetaData, newIssueFieldHistoryMetaData))
                return false;

            // Metadata that is null or not of this kind gives a null DateTime; two nulls count as
            // equal, null and a value do not.
            DateTime? currentDate =
                (currentIssueFieldHistoryMetaData as IReadOnlyDateTimeIssueFieldHistoryMetaData)?.DateTime;
            DateTime? newDate = (newIssueFieldHistoryMetaData as IReadOnlyDateTimeIssueFieldHistoryMetaData)?.DateTime;

            return currentDate == newDate;
        }

        private (string value, DateTime? valueDateTime, IReadOnlyDateTimeIssueFieldHistoryMetaData metaData)
            ExtractFieldValue()
        {
            DateTime? date = _propertyIsolationContainer.DateTime;

            string value = Format(date);
            // Embeds the typed value with data input and computation info, so equal metadata
            // requires an equal DateTime as well as the base checks.
            var md = IssueFieldHistoryMetaDataFactory.CreateReadOnlyDateTimeIssueFieldHistoryMetaData(
                _propertyIsolationContainer.DateTime, IsolationContainer.DataInputInfo, IsolationContainer.ComputationInfo);

            return (value, date, md);
        }

        /// <summary>
        /// Shared by the display binding and ExtractFieldValue, so both produce text from the same
        /// template rules.
        /// </summary>
        private string Format(DateTime? date)
        {
            return IssueFieldTemplateHelper.SerializeFieldHistoryValue(IssueFieldTemplate, date);
        }
    }
}
