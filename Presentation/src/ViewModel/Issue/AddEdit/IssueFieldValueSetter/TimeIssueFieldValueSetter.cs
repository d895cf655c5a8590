/*
 * Sets or clears the selected time on an editable time field and returns whether it changed;
 * clearing sets null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    public class TimeIssueFieldValueSetter : BaseIssueFieldValueSetter<DateTime?>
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
            var timeIssueField = CheckTypeAndCast<IssueEditTimeFieldViewModel>(issueField);

            // Null equals null, so clearing an empty field returns false; otherwise the DateTime
            // values compare by ticks, date part included.
            if (timeIssueField.PropertyContainer.SelectedTime == value)
            {
                return Task.FromResult(false);
            }

            timeIssueField.PropertyContainer.SelectedTime = value;
            // DataInputInfo is overwritten only when the selected time really changes, and always
            // right after the new time.
            timeIssueField.IsolationContainer.DataInputInfo = dataInputInfo;
            return Task.FromResult(true);
        }

    }

}
