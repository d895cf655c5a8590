/*
 * Writes a nullable date and time into a date-time field view model, returning whether the value
 * changed. Clearing passes null through the same path. When the new value equals the current one,
 * nothing is written and false is returned. Otherwise SelectedDateTime is set and the data input
 * info is stored on the isolation container.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    using DateTimeIssueFieldValueSetterFunc = System.Action<BaseIssueEditFieldViewModel, IEnumerable<BaseIssueEditFieldViewModel>, System.DateTime?, IDataInputInfo>;

    public class DateTimeIssueFieldValueSetter : BaseIssueFieldValueSetter<System.DateTime?>
    {
        protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
        {
            return SetFieldValueAsync(issueField, allIssueFields, default, dataInputInfo);
        }

        protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, System.DateTime? value, IDataInputInfo dataInputInfo)
        {
            var dateTimeField = CheckTypeAndCast<IssueEditDateTimeFieldViewModel>(issueField);
            var currentValue = dateTimeField.PropertyContainer.SelectedDateTime;
            // DateTime equality compares ticks only, so two values with the same ticks but
            // different Kind count as equal and no update happens.
            if (currentValue == value)
            {
                return Task.FromResult(false);
            }

            dateTimeField.PropertyContainer.SelectedDateTime = value;
            // The input info is recorded only after a real change, so unchanged calls keep the
            // earlier info.
            dateTimeField.IsolationContainer.DataInputInfo = dataInputInfo;
            return Task.FromResult(true);
        }
    }
}
