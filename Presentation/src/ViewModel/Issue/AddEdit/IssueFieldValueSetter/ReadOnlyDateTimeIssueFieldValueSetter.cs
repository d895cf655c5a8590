/*
 * Sets or clears the date-time on a read-only date-time field view model, returning true only when
 * the stored value differs; clearing passes null through the same path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    public class ReadOnlyDateTimeIssueFieldValueSetter : BaseIssueFieldValueSetter<DateTime?>
    {
        protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
        {
            return SetFieldValueAsync(issueField, allIssueFields, null, dataInputInfo);
        }

        protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields,
            DateTime? value, IDataInputInfo dataInputInfo)
        {
            var dateTimeIssueField = CheckTypeAndCast<IssueEditReadOnlyDateTimeFieldViewModel>(issueField);

            // DateTime equality ignores DateTimeKind and compares ticks, so a UTC and a local
            // value with identical ticks count as unchanged and return false.
            if (dateTimeIssueField.PropertyContainer.DateTime == value)
            {
                return Task.FromResult(false);
            }

            dateTimeIssueField.PropertyContainer.DateTime = value;
            // DataInputInfo is replaced only on a real change.
            dateTimeIssueField.IsolationContainer.DataInputInfo = dataInputInfo;
            return Task.FromResult(true);
        }

    }

}
