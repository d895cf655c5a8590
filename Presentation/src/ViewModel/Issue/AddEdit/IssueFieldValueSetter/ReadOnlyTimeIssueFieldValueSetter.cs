/*
 * Sets or clears the time on a read-only time field view model and returns whether it changed;
 * clearing sets null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    public class ReadOnlyTimeIssueFieldValueSetter : BaseIssueFieldValueSetter<DateTime?>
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
            var timeIssueField = CheckTypeAndCast<IssueEditReadOnlyTimeFieldViewModel>(issueField);

            // The whole DateTime is compared by ticks, so values with the same clock time but
            // different dates count as different and are written.
            if (timeIssueField.PropertyContainer.Time == value)
            {
                return Task.FromResult(false);
            }

            // Value and input info are updated together, and only after a difference is found.
            timeIssueField.PropertyContainer.Time = value;
            timeIssueField.IsolationContainer.DataInputInfo = dataInputInfo;
            return Task.FromResult(true);
        }

    }

}
