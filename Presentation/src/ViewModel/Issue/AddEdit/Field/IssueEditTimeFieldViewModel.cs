/*
 * Backs a time-of-day issue field whose value is picked through a date-time input service. The
 * picked DateTime? lives in a nested reactive container. While the field is active, each change is
 * formatted by the template helper into the displayed Time string, and HasValue follows that
 * string. ChangeTimeCommand runs only while the field is editable; it opens the picker seeded with
 * the current selection and sets or clears the container from the result. On save, the formatted
 * value and the time metadata are compared with the latest history entry, and a record is produced
 * only when one of them differs.
 */
using ApplicationService.Contract.DataInput;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditTimeFieldViewModel :
        BaseIssueEditFieldViewModel
    {
        /// <summary>
        /// Holds the selected time apart from the displayed string; ValueChanged and history
        /// extraction read it from here.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;

        private readonly IDateTimeInputService _dateTimeInputService;

        private readonly ReactiveUI.ReactiveCommand<Unit, Unit> _changeTimeCommand;

        [Reactive]
        public string Time { get; private set; }

        public ReactiveUI.ReactiveCommand<Unit, Unit> ChangeTimeCommand => _changeTimeCommand;

        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        /// <summary>
        /// There is no focus gating here: every change after the initial value counts, including a
        /// clear to null.
        /// </summary>
        protected override IObservable<Unit> ValueChanged => this
                .WhenAnyValue(x => x._propertyIsolationContainer.SelectedTime)
                .Skip(1)
                .Select(_ => Unit.Default);

        public IssueEditTimeFieldViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate,
            IDateTimeInputService dateTimeInputService)
       : base(
           logger,
           schedulerProvider,
           eventTracker,
           errorTracker,
           issueEditFieldViewModelDelegate,
           issueFieldTemplateHelper,
           issueFieldHistoryMetaDataFactory,
           issueFieldTemplate
       )
        {
            dateTimeInputService.AssertNotNull(nameof(dateTimeInputService));

            _dateTimeInputService = dateTimeInputService;
            _propertyIsolationContainer = new PropertyIsolationContainer();

            _changeTimeCommand = ReactiveUI.ReactiveCommand.CreateFromTask(
                async () =>
                {
                    // The picker opens in time mode, titled with the template's Property and
                    // preset to the current selection, which may be null.
                    var result = await _dateTimeInputService.PickDateTimeAsync(
                        new DateTimeInputConfiguration.Builder
                        {
                            InputMode = DateTimeInputMode.Time,
                            Title = issueFieldTemplate.Property,
                            PresetValue = _propertyIsolationContainer.SelectedTime
                        }.Build()
                    );

                    // Clear resets both the selection and Time immediately. Set stores the picked
                    // value and leaves reformatting Time to the activation binding. Any other
                    // action leaves the field unchanged.
                    if (result.Action == DataInputResultAction.Clear)
                    {
                        _propertyIsolationContainer.SelectedTime = null;
                        Time = null;
                    }
                    else if (result.Action == DataInputResultAction.Set)
                    {
                        _propertyIsolationContainer.SelectedTime = result.Value;
                    }
                },
                this.WhenAnyValue(x => x.IsEditable));
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // HasValue follows the string, so a raw history value shown in Time counts even when
            // it could not be parsed into SelectedTime.
            this.WhenAnyValue(x => x.Time)
                .Select(t => !string.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);

             // While the field is active, Time is the template helper's serialization of
             // SelectedTime, written on the main thread.
             this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedTime)
                 .Select(Format)
                 .BindTo(this, t => t.Time, SchedulerProvider.MainThreadScheduler)
                 .DisposeWith(disposables);
        }

        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory == null) { return false; }

            // Time shows the raw history string at once. SelectedTime changes only if the helper
            // can extract a DateTime? from the entry; otherwise it keeps its previous value. The
            // method returns true for any non-null history.
            Time = issueFieldHistory.RawValue;
            if (IssueFieldTemplateHelper.TryExtractFieldHistoryValue(IssueFieldTemplate, issueFieldHistory, out DateTime? time))
            {
                _propertyIsolationContainer.SelectedTime = time;
            }
            return true;
        }

        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            var (value, _, metaData) = ExtractFieldValue();

            // The check returns false only when both the formatted value and the time metadata
            // match the latest entry; the metadata comparison goes through the override below.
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
            var (value, time, metaData) = ExtractFieldValue();

            if (!CanGenerateIssueFieldHistoryInfo()) { return null; }

            // Empty with no earlier history yields null; emptied over existing history yields an
            // empty-field record. Any other value yields a string record carrying the time
            // metadata.
            if (string.IsNullOrEmpty(value))
            {
                if (IsolationContainer.LatestFieldHistory == null) { return null; }
                return GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }
            else
            {
                return new StringBasedIssueFieldHistoryInfo(IssueFieldTemplate, value, metaData);
            }
        }

        /// <summary>
        /// Adds a time comparison after the base check. Metadata that is not time metadata counts
        /// as having no time. For example, stored 09:30 against a new null gives false, and null
        /// against null gives true. Stored 09:30 against a new 09:30 gives true, so re-picking the
        /// same time with otherwise equal metadata produces no history.
        /// </summary>
        protected override bool AreSameFieldHistoryMetaData(IIssueFieldHistoryMetaData currentIssueFieldHistoryMetaData, IIssueFieldHistoryMetaData newIssueFieldHistoryMetaData)
        {
            if (!base.AreSameFieldHistoryMetaData(currentIssueFieldHistoryMetaData, newIssueFieldHistoryMetaData)) { return false; }

            var currentTime = (currentIssueFieldHistoryMetaData as ITimeIssueFieldHistoryMetaData)
                ?.Time;
            var newTime = (newIssueFieldHistoryMetaData as ITimeIssueFieldHistoryMetaData)
                ?.Time;
            if (currentTime.HasValue != newTime.HasValue) { return false; }
            else if (!currentTime.HasValue) { return true; }

            return currentTime.GetValueOrDefault() == newTime.GetValueOrDefault();
        }

        private (string value, DateTime? time, ITimeIssueFieldHistoryMetaData metaData) ExtractFieldValue()
        {
            var time = _propertyIsolationContainer.SelectedTime;
            var metaData = IssueFieldHistoryMetaDataFactory.CreateTimeIssueFieldHistoryMetaData(
                time,
                IsolationContainer.DataInputInfo,
                IsolationContainer.ComputationInfo);
            // The value and the metadata come from one read of SelectedTime, so the stored string
            // and the metadata time agree.
            return (value: Format(time), time, metaData);
        }

        private string Format(DateTime? time)
        {
            // Shared by the display binding and history extraction, so the shown text and the
            // stored value use one serialization.
            return IssueFieldTemplateHelper.SerializeFieldHistoryValue(IssueFieldTemplate, time);
        }

        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public DateTime? SelectedTime { get; set; }
        }
    }
}
