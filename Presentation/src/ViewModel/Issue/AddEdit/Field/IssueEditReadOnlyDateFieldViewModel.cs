/*
 * Shows a read-only date issue field and produces field-history records for it. The actual date
 * lives as a nullable DateTime in a nested reactive container; while the view model is active,
 * each change to it is serialized through the field template and pushed into the string Date
 * property on the main-thread scheduler, which in turn drives HasValue. Loading history sets the
 * raw text and, when parsing succeeds, the container date. Save-time checks rebuild the serialized
 * value and the metadata, which carries the date itself, and compare both with the latest history
 * entry.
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
using Unit = System.Reactive.Unit;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditReadOnlyDateFieldViewModel : BaseIssueEditFieldViewModel
    {
        /// <summary>
        /// Holds the typed date apart from the displayed string, so ValueChanged and history
        /// generation work from the parsed value rather than the text.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public DateTime? Date { get; set; }
        }

        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        /// <summary>
        /// Display text, written from the stored raw value when history loads and from the
        /// formatted container date through the activation binding.
        /// </summary>
        [Reactive]
        public string Date { get; private set; }

        /// <summary>
        /// Lets code in the same assembly read or set the typed date directly.
        /// </summary>
        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        /// <summary>
        /// Only changes to the container date count as edits; Skip(1) drops the value WhenAnyValue
        /// emits on subscription.
        /// </summary>
        protected override IObservable<Unit> ValueChanged =>
            this.WhenAnyValue(x => x._propertyIsolationContainer.Date).Skip(1).Select(_ => Unit.Default);

        public IssueEditReadOnlyDateFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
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

            this.WhenAnyValue(x => x.Date).Select(t => !string.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);

            // Format is the same serializer used for the history value, so the displayed text
            // matches what would be saved.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Date).Select(Format)
                .BindTo(this, t => t.Date, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory == null)
                return false;

            // The raw text is shown at once, even if it cannot be parsed; when parsing succeeds,
            // the binding then replaces it with the formatted container date.
            Date = issueFieldHistory.RawValue;

            // On a failed parse the container keeps whatever date it held before.
            if (IssueFieldTemplateHelper.TryExtractFieldHistoryValue(IssueFieldTemplate, issueFieldHistory,
                out DateTime? val))
            {
                _propertyIsolationContainer.Date = val;
            }

            return true;
        }

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            (string value, DateTime? valueDate, IReadOnlyDateIssueFieldHistoryMetaData metaData) =
                ExtractFieldValue();

            // Returns false only when value and metadata, including the metadata date compared in
            // the override below, both match the latest history.
            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, value) &&
                AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData, metaData))
                return false;

            return true;
        }

        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            (string value, DateTime? valueDate, IReadOnlyDateIssueFieldHistoryMetaData metaData) =
                ExtractFieldValue();

            if (!CanGenerateIssueFieldHistoryInfo())
                return null;

            // An empty value with no earlier history records nothing; with earlier history, the
            // base builds an empty entry to clear it.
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

            // The as-casts yield null for null metadata or metadata of another kind, so two such
            // values compare equal, while null against a real date compares unequal.
            DateTime? currentDate = (currentIssueFieldHistoryMetaData as IReadOnlyDateIssueFieldHistoryMetaData)?.Date;
            DateTime? newDate = (newIssueFieldHistoryMetaData as IReadOnlyDateIssueFieldHistoryMetaData)?.Date;

            return currentDate == newDate;
        }

        private (string value, DateTime? valueDateTime, IReadOnlyDateIssueFieldHistoryMetaData metaData)
            ExtractFieldValue()
        {
            DateTime? date = _propertyIsolationContainer.Date;

            string value = Format(date);
            // The container date goes into the metadata together with data input and computation
            // info, which is why the override above also requires equal dates.
            var md = IssueFieldHistoryMetaDataFactory.CreateReadOnlyDateIssueFieldHistoryMetaData(
                _propertyIsolationContainer.Date, IsolationContainer.DataInputInfo, IsolationContainer.ComputationInfo);

            return (value, date, md);
        }

        private string Format(DateTime? date)
        {
            return IssueFieldTemplateHelper.SerializeFieldHistoryValue(IssueFieldTemplate, date);
        }
    }
}
