/*
 * Edits a read-only time field. The value is kept as a nullable DateTime in an inner reactive
 * container, and the view model shows it as the string Time, produced by the field template's
 * serializer. SetValueFromHistory fills both the raw string and the parsed value from a history
 * entry. While the view model is active, any change to the container's time is formatted back into
 * Time on the main thread, and HasValue follows Time. CanGenerateIssueFieldHistoryInfo and
 * GenerateIssueFieldHistoryInfo compare the formatted value and its metadata with the latest
 * history, and emit a new entry only when one of them differs.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditReadOnlyTimeFieldViewModel : BaseIssueEditFieldViewModel
    {
        /// <summary>
        /// Holds the edited DateTime apart from the displayed string, so that change notification
        /// and history comparison work on the parsed value.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        public IssueEditReadOnlyTimeFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate) : base(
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
        }

        [Reactive]
        public string Time { get; private set; }

        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        /// <summary>
        /// WhenAnyValue emits the current value as soon as it is subscribed, so Skip(1) keeps that
        /// first emission from being reported as a user change.
        /// </summary>
        protected override IObservable<Unit> ValueChanged =>
            this.WhenAnyValue(
                    x => x._propertyIsolationContainer.Time)
                .Skip(1)
                .Select(_ => Unit.Default);

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // HasValue is true for any non-empty displayed string, including a raw history value
            // that could not be parsed.
            this.WhenAnyValue(x => x.Time)
                .Select(t => !string.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);

            // Rewrites Time from the parsed value on the main thread, replacing the raw string set
            // by SetValueFromHistory once the container's time is set.
            this.WhenAnyValue(
                    x => x._propertyIsolationContainer.Time)
                .Select(Format)
                .BindTo(
                    this,
                    t => t.Time,
                    SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            // A null entry is reported as not applied and leaves both values unchanged.
            if (issueFieldHistory == null)
            {
                return false;
            }

            // The raw string is shown at once, so a value that fails extraction is still
            // displayed. In that case the container keeps its previous time.
            Time = issueFieldHistory.RawValue;

            if (IssueFieldTemplateHelper.TryExtractFieldHistoryValue<DateTime?>(
                IssueFieldTemplate,
                issueFieldHistory,
                out var time))
            {
                _propertyIsolationContainer.Time = time;
            }

            return true;
        }

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            // Returns false only when both the formatted value and the time metadata match the
            // latest history. A differing value alone is enough to return true.
            var (formattedValue, _, currentIssueFieldHistoryMetaData) = ExtractFieldValue();

            if (AreSameFieldHistoryValue(
                    IsolationContainer.LatestFieldHistory,
                    formattedValue))
            {
                if (AreSameFieldHistoryMetaData(
                    IsolationContainer.LatestFieldHistory?.MetaData,
                    currentIssueFieldHistoryMetaData))
                {
                    return false;
                }
            }

            return true;
        }

        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            var (formattedValue, _, currentIssueFieldHistoryMetaData) = ExtractFieldValue();

            // This check runs ExtractFieldValue a second time, so it works on the same container
            // time as the tuple read just above.
            if (!CanGenerateIssueFieldHistoryInfo())
            {
                return null;
            }

            // An empty value yields an empty entry only when a latest history exists to clear.
            // With no history there is nothing to record, so null is returned.
            if (string.IsNullOrEmpty(formattedValue))
            {
                return IsolationContainer.LatestFieldHistory != null
                           ? GenerateEmptyFieldHistoryInfo(IssueFieldTemplate)
                           : null;
            }

            return new StringBasedIssueFieldHistoryInfo(
                IssueFieldTemplate,
                formattedValue,
                currentIssueFieldHistoryMetaData);
        }

        protected override bool AreSameFieldHistoryMetaData(
            IIssueFieldHistoryMetaData currentIssueFieldHistoryMetaData,
            IIssueFieldHistoryMetaData newIssueFieldHistoryMetaData)
        {
            // The base comparison must pass first. After that, only the Time carried by read-only
            // time metadata is compared.
            if (!base.AreSameFieldHistoryMetaData(currentIssueFieldHistoryMetaData, newIssueFieldHistoryMetaData))
            {
                return false;
            }

            // Metadata of another type gives a null time, so two such entries compare equal here.
            // For example, null == null is true for DateTime?.
            var currentTime = (currentIssueFieldHistoryMetaData as
                                   IReadOnlyTimeIssueFieldHistoryMetaData)?.Time;
            var newTime = (newIssueFieldHistoryMetaData as
                               IReadOnlyTimeIssueFieldHistoryMetaData)?.Time;

            return currentTime == newTime;
        }

        private (string formattedValue, DateTime? time, IReadOnlyTimeIssueFieldHistoryMetaData issueFieldHistoryMetaData
            ) ExtractFieldValue()
        {
            var time = _propertyIsolationContainer.Time;
            // Metadata is rebuilt from the current time together with the isolation container's
            // input and computation info, so CanGenerate and Generate compare like with like.
            var issueFieldHistoryMetaData =
                IssueFieldHistoryMetaDataFactory.CreateReadOnlyTimeIssueFieldHistoryMetaData(
                    time,
                    IsolationContainer.DataInputInfo,
                    IsolationContainer.ComputationInfo);

            return (Format(time), time, issueFieldHistoryMetaData);
        }

        /// <summary>
        /// Uses the same serializer for display and for history, so the displayed string and the
        /// stored value match exactly.
        /// </summary>
        private string Format(DateTime? time) =>
            IssueFieldTemplateHelper.SerializeFieldHistoryValue<DateTime?>(IssueFieldTemplate, time);

        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public DateTime? Time { get; set; }
        }
    }
}
