/*
 * Lets the user view and change an issue's date field and turns the chosen date into a field
 * history entry. The selected date lives in the nested PropertyIsolationContainer.
 * ChangeDateCommand fills it from the date picker, SetValueFromHistory fills it from stored
 * history, and a binding set up on activation formats it into the Date string, which in turn
 * drives HasValue. ValueChanged reports each later change of the selection. When history is
 * requested, the formatted value and the date metadata built from the same selection are compared
 * with the latest history entry, and a new entry is produced only if either differs.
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
    public class IssueEditDateFieldViewModel : BaseIssueEditFieldViewModel
    {
        /// <summary>
        /// The formatted date value.
        /// </summary>
        [Reactive]
        public string Date { get; private set; }
        
        /// <inheritdoc />
        protected override IObservable<Unit> ValueChanged => this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedDate)
            .Skip(1)
            .Select(_ => Unit.Default);

        /// <summary>
        /// Opens the change date screen.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ChangeDateCommand => _changeDateCommand;
        /// <summary>
        /// Backs ChangeDateCommand; created once in the constructor and able to execute only while
        /// IsEditable is true.
        /// </summary>
        private readonly ReactiveCommand<Unit, Unit> _changeDateCommand;
        
        /// <summary>
        /// Exposed for testing purpose.
        /// </summary>
        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;
        /// <summary>
        /// Holds SelectedDate, the single source for ValueChanged, the displayed Date, and the
        /// value and metadata of generated history.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        
        /// <summary>
        /// Opens the date picker for ChangeDateCommand.
        /// </summary>
        private readonly IDateTimeInputService _dateTimeInputService;
        
        /// <summary>
        /// C'tor.
        /// </summary>
        public IssueEditDateFieldViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker,
            IIssueEditFieldViewModelDelegate issueEditFieldViewModelDelegate,
            IIssueFieldTemplateHelper issueFieldTemplateHelper,
            IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
            IIssueFieldTemplate issueFieldTemplate, IDateTimeInputService dateTimeInputService) : base(logger, schedulerProvider, eventTracker, errorTracker,
            issueEditFieldViewModelDelegate, issueFieldTemplateHelper, issueFieldHistoryMetaDataFactory,
            issueFieldTemplate)
        {
            // Checked before any field is assigned, so a missing input service fails at
            // construction rather than when the command runs.
            dateTimeInputService.AssertNotNull(nameof(dateTimeInputService));
            
            _dateTimeInputService = dateTimeInputService;
            _propertyIsolationContainer = new PropertyIsolationContainer();
            // The task opens the picker in date mode, titled with the template's Property and
            // preset with the current selection. The second argument ties the command's ability to
            // execute to IsEditable.
            _changeDateCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var hasChanged = await _dateTimeInputService.PickDateTimeAsync(
                    new DateTimeInputConfiguration.Builder
                    {
                        InputMode = DateTimeInputMode.Date,
                        Title = issueFieldTemplate.Property,
                        PresetValue = _propertyIsolationContainer.SelectedDate
                    }.Build());
                // Only Clear and Set change state; any other action leaves both the selection and
                // Date as they are. On Clear, Date is emptied at once, and the activation binding
                // also writes Format(null) through the main-thread scheduler.
                if (hasChanged.Action == DataInputResultAction.Clear)
                {
                    _propertyIsolationContainer.SelectedDate = null;
                    
                    Date = null;
                }
                else if (hasChanged.Action == DataInputResultAction.Set)
                {
                    // Setting the selection is enough: while activated, the binding reformats it
                    // into Date, and ValueChanged emits.
                    _propertyIsolationContainer.SelectedDate = hasChanged.Value;
                }
            }, this.WhenAnyValue(x => x.IsEditable));
        }

        /// <summary>
        /// Called when the view model is activated.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // HasValue follows Date: true for any non-empty string, false for null or empty.
            this.WhenAnyValue(x => x.Date)
                .Select(t => !string.IsNullOrEmpty(t))
                .BindTo(this, t => t.HasValue)
                .DisposeWith(disposables);
            
            // Reformats each selection, including the current one when activation starts, into
            // Date on the main-thread scheduler. The text shown is therefore the same serialized
            // form that history generation compares.
            this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedDate)
                .Select(Format)
                .BindTo(this, t => t.Date, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
        
        /// <inheritdoc />
        protected override bool SetValueFromHistory(IIssueFieldHistory issueFieldHistory)
        {
            if (issueFieldHistory == null)
            {
                return false;
            }

            // The raw value is shown first, so the field has text even if extraction below fails.
            // On success, the new selection is reformatted into Date by the activation binding.
            Date = issueFieldHistory.RawValue;
            
            // If extraction fails, the previous selection is kept, yet the method still returns
            // true because the raw value was applied.
            if (IssueFieldTemplateHelper.TryExtractFieldHistoryValue<DateTime?>(IssueFieldTemplate, issueFieldHistory, out var date))
            {
                _propertyIsolationContainer.SelectedDate = date;
            }
                        
            return true;
        }

        /// <inheritdoc />
        internal override bool CanGenerateIssueFieldHistoryInfo()
        {
            // The raw DateTime in the middle of the tuple is not needed here; only the serialized
            // string and the metadata are compared.
            var (date, _, dateMetaData) = ExtractFieldValue();

            // Returns false only when both the value and the metadata equal the latest history
            // entry. With no latest entry, null metadata is passed to the comparison. A different
            // date, or the same date with differing date metadata, yields true.
            if (AreSameFieldHistoryValue(IsolationContainer.LatestFieldHistory, date))
            {
                if (AreSameFieldHistoryMetaData(IsolationContainer.LatestFieldHistory?.MetaData, dateMetaData))
                {
                    return false;
                }
            }

            return true;
        }

        /// <inheritdoc />
        internal override IIssueFieldHistoryInfo GenerateIssueFieldHistoryInfo()
        {
            // The value and metadata are extracted before the change check, which reads the
            // selection again on its own.
            var (date, _, dateMetaData) = ExtractFieldValue();

            // Early exit if there are no changes.
            if (!CanGenerateIssueFieldHistoryInfo())
            {
                return null;
            }

            // An empty serialized value is treated as having no date.
            if (string.IsNullOrEmpty(date))
            {
                // Can only happen if we cleared the date and there was no previous value.
                if (IsolationContainer.LatestFieldHistory == null)
                {
                    return null;
                }
                
                // When earlier history exists, the clearing is recorded as the base class's empty
                // entry for this template rather than as a string entry.
                return GenerateEmptyFieldHistoryInfo(IssueFieldTemplate);
            }
            
            // A non-empty value becomes a string-based entry that carries the date metadata, so
            // later comparisons see both the text and the DateTime.
            return new StringBasedIssueFieldHistoryInfo(IssueFieldTemplate, date, dateMetaData);
        }

        /// <inheritdoc />
        protected override bool AreSameFieldHistoryMetaData(IIssueFieldHistoryMetaData currentIssueFieldHistoryMetaData,
                    IIssueFieldHistoryMetaData newIssueFieldHistoryMetaData)
        {
            // The base checks run first; any difference there decides the result before dates are
            // looked at.
            if (!base.AreSameFieldHistoryMetaData(currentIssueFieldHistoryMetaData, newIssueFieldHistoryMetaData))
            {
                return false;
            }
            
            // Metadata of another type, or null, casts to null and so counts as having no date.
            var currentFieldHistoryMetaData = currentIssueFieldHistoryMetaData as IDateIssueFieldHistoryMetaData;
            var newFieldHistoryMetaData = newIssueFieldHistoryMetaData as IDateIssueFieldHistoryMetaData;
        
            var currentDate = currentFieldHistoryMetaData?.Date;
            var newDate = newFieldHistoryMetaData?.Date;
            
            // For example, history with a date and new metadata without one give false here; two
            // without dates give true below.
            if (currentDate.HasValue != newDate.HasValue)
            {
                return false;
            }

            if (!currentDate.HasValue)
            {
                return true;
            }

            // When both are present, they are equal only if the DateTime values compare equal.
            return currentDate.Value == newDate.Value;
        }

        /// <summary>
        /// Builds the serialized string, the raw selection and the date metadata from one read of
        /// SelectedDate. DataInputInfo and ComputationInfo come from the base isolation container.
        /// </summary>
        private (string, DateTime?, IDateIssueFieldHistoryMetaData) ExtractFieldValue()
        {
            var date = _propertyIsolationContainer.SelectedDate;
            var dateMetaData = IssueFieldHistoryMetaDataFactory.CreateDateIssueFieldHistoryMetaData(date, IsolationContainer.DataInputInfo, IsolationContainer.ComputationInfo);

            return (Format(date), date, dateMetaData);
        }

        /// <summary>
        /// Serializes through the template helper; the same output feeds the displayed Date and the
        /// value compared with and stored in history.
        /// </summary>
        private string Format(DateTime? date)
        {
            return IssueFieldTemplateHelper.SerializeFieldHistoryValue(IssueFieldTemplate, date);
        }
        
        /// <summary>
        /// A ReactiveObject so that WhenAnyValue can observe SelectedDate through the nested path
        /// used by ValueChanged and the activation binding.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            /// <summary>
            /// The date picked for the issue.
            /// </summary>
            [Reactive]
            public DateTime? SelectedDate { get; set; }
        }
    }
}
