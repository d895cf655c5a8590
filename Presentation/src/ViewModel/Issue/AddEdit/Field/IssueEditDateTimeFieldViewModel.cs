/*
 * Lets the user view and change an issue's date-and-time field and turns the chosen moment into a
 * field history entry. The selection is kept in the nested PropertyIsolationContainer. It is
 * written by ChangeDateTimeCommand from the picker and by SetValueFromHistory from stored history.
 * While activated, a binding formats it into the DateTime string, which drives HasValue.
 * ValueChanged emits on every later change of the selection. History generation compares the
 * formatted value and the date-time metadata with the latest entry and emits an entry only when
 * something differs, or an empty entry when a previous value was cleared.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ApplicationService.Contract.DataInput;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public class IssueEditDateTimeFieldViewModel : BaseIssueEditFieldViewModel
    {
        /// <summary>
        /// The formatted date & time value.
        /// </summary>
        [Reactive]
        public string DateTime { get; private set; }
        
        /// <inheritdoc />
        protected override IObservable<Unit> ValueChanged => this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedDateTime)
            .Skip(1)
            .Select(_ => Unit.Default);

        /// <summary>
        /// Opens the change date&time screen.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ChangeDateTimeCommand => _changeDateTimeCommand;
        /// <summary>
        /// Backs ChangeDateTimeCommand; built once in the constructor and able to execute only
        /// while IsEditable is true.
        /// </summary>
        private readonly ReactiveCommand<Unit, Unit> _changeDateTimeCommand;
        
        /// <summary>
        /// Exposed for testing purpose.
        /// </summary>
        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;
        /// <summary>
        /// Holds SelectedDateTime, which feeds ValueChanged, the displayed DateTime string, and the
        /// value and metadata of generated history.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        
        /// <summary>
        /// Used only by ChangeDateTimeCommand to show the picker.
        /// </summary>
        private readonly IDateTimeInputService _dateTimeInputService;
        
        /// <summary>
        /// C'tor.
        /// </summary>
        public IssueEditDateTimeFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate, IDateTimeInputService dateTimeInputService) : base(logger, schedulerProvider, eventTracker, errorTracker,
            issueEditFieldViewModelDelegate, issueFieldTemplateHelper, issueFieldHistoryMetaDataFactory,
            issueFieldTemplate)
        {
            // Fails at construction when no input service is given, before any state is set up.
            dateTimeInputService.AssertNotNull(nameof(dateTimeInputService));
            
            _dateTimeInputService = dateTimeInputService;
            _propertyIsolationContainer = new PropertyIsolationContainer();
            // The picker opens in date-and-time mode, titled with the template's Property and
            // preset with the current selection. The observable argument enables the command only
            // while IsEditable is true.
            _changeDateTimeCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var hasChanged = await _dateTimeInputService.PickDateTimeAsync(
                    new DateTimeInputConfiguration.Builder
                    {
                        InputMode = DateTimeInputMode.DateTime,
                        Title = issueFieldTemplate.Property,
                        PresetValue = _propertyIsolationContainer.SelectedDateTime
                    }
                    .Build());
                // Clear empties both the selection and the displayed DateTime at once; the
                // activation binding also writes Format(null) later on the main-thread scheduler.
                // Set stores the picked value. Any other action changes nothing.
                if (hasChanged.Action == DataInputResultAction.Clear)
                {
                    _propertyIsolationContainer.SelectedDateTime = null;
                    
                    DateTime = null;
                }
                else if (hasChanged.Action == DataInputResultAction.Set)
                {
                    // Only the selection is set; while activated, the binding reformats it into
                    // DateTime, and ValueChanged emits.
                    _propertyIsolationContainer.SelectedDateTime = hasChanged.Value;
                }
            }, this.WhenAnyValue(x => x.IsEditable));
        }

        /// <summary>
        /// Called when the view model is activated.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // HasValue is true for any non-empty DateTime string and false for null or empty.
            this.WhenAnyValue(x => x.DateTime)
                .Select(t => !string.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);
            
            // Each selection, including the current value at activation, is serialized into
            // DateTime on the main-thread scheduler, so the shown text uses the same format as
            // history generation.
            this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedDateTime)
                .Select(Format)
                .BindTo(this, t => t.DateTime, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
        
        /// <inheritdoc />
        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory == null)
            {
                return false;
            }

            // The raw history value is shown right away. If the typed extraction below succeeds,
            // the binding replaces it with the reformatted selection while activated.
            DateTime = issueFieldHistory.RawValue;
            
            // When extraction fails, the previous selection stays in place; the method still
            // returns true because the raw value was applied.
            if (IssueFieldTemplateHelper.TryExtractFieldHistoryValue<DateTime?>(IssueFieldTemplate, issueFieldHistory, out var date))
            {
                _propertyIsolationContainer.SelectedDateTime = date;
            }
            
            return true;
        }
        
        /// <inheritdoc />
        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            // Only the serialized string and the metadata are compared; the middle DateTime is
            // discarded.
            var (date, _, dateTimeMetaData) = ExtractFieldValue();

            // Reports no change only when both the value and the metadata match the latest history
            // entry. A missing latest entry passes null metadata. For example, a newly picked time
            // with an unchanged date serializes differently and yields true.
            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, date))
            {
                if (AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData, dateTimeMetaData))
                {
                    return false;
                }
            }

            return true;
        }

        /// <inheritdoc />
        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            // The check below re-reads the selection on its own; null is returned when nothing
            // differs from the latest history.
            var (date, _, dateTimeMetaData) = ExtractFieldValue();

            // Early exit if there are no changes.
            if (!CanGenerateIssueFieldHistoryInfo())
            {
                return null;
            }

            // An empty serialized value counts as no date and time.
            if (string.IsNullOrEmpty(date))
            {
                // Can only happen if we cleared the date and there was no previous value.
                if (IsolationContainer.LatestFieldHistory == null)
                {
                    return null;
                }
                
                // When a previous value exists, clearing is recorded as the base class's empty
                // entry for this template.
                return GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }
            
            // A non-empty value is stored as a string-based entry together with the date-time
            // metadata, which later comparisons check as well.
            return new StringBasedIssueFieldHistoryInfo(IssueFieldTemplate, date, dateTimeMetaData);
        }
        
        /// <inheritdoc />
        protected override bool AreSameFieldHistoryMetaData(IIssueFieldHistoryMetaData currentIssueFieldHistoryMetaData,
                    IIssueFieldHistoryMetaData newIssueFieldHistoryMetaData)
        {
            // Any difference found by the base comparison returns false before the DateTime values
            // are looked at.
            if (!base.AreSameFieldHistoryMetaData(currentIssueFieldHistoryMetaData, newIssueFieldHistoryMetaData))
            {
                return false;
            }
            
            // Metadata of another type, or null, casts to null and is treated as having no
            // DateTime.
            var currentFieldHistoryMetaData = currentIssueFieldHistoryMetaData as IDateTimeIssueFieldHistoryMetaData;
            var newFieldHistoryMetaData = newIssueFieldHistoryMetaData as IDateTimeIssueFieldHistoryMetaData;
        
            var currentDateTime = currentFieldHistoryMetaData?.DateTime;
            var newDateTime = newFieldHistoryMetaData?.DateTime;
            
            // One side with a DateTime and the other without gives false; neither having one gives
            // true below.
            if (currentDateTime.HasValue != newDateTime.HasValue)
            {
                return false;
            }

            if (!currentDateTime.HasValue)
            {
                return true;
            }

            // With both present, the DateTime values must compare equal, so a difference of a
            // single second gives false.
            return currentDateTime.Value == newDateTime.Value;
        }

        /// <summary>
        /// Builds the serialized string, the raw selection and the date-time metadata from a single
        /// read of SelectedDateTime. The metadata also gets DataInputInfo and ComputationInfo from
        /// the base isolation container.
        /// </summary>
        private (string, DateTime?, IDateTimeIssueFieldHistoryMetaData) ExtractFieldValue()
        {
            var date = _propertyIsolationContainer.SelectedDateTime;
            var dateTimeMetaData = IssueFieldHistoryMetaDataFactory.CreateDateTimeIssueFieldHistoryMetaData(date, IsolationContainer.DataInputInfo, IsolationContainer.ComputationInfo);

            return (Format(date), date, dateTimeMetaData);
        }
        
        /// <summary>
        /// Uses the template helper, so the displayed DateTime and the value compared with and
        /// stored in history share one serialized form.
        /// </summary>
        private string Format(DateTime? date)
        {
            return IssueFieldTemplateHelper.SerializeFieldHistoryValue(IssueFieldTemplate, date);
        }

        /// <summary>
        /// Derives from ReactiveObject so that WhenAnyValue can follow SelectedDateTime through the
        /// nested path used by ValueChanged and the activation binding.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            /// <summary>
            /// The date & time picked for the issue.
            /// </summary>
            [Reactive]
            public DateTime? SelectedDateTime { get; set; }
        }
    }
}
