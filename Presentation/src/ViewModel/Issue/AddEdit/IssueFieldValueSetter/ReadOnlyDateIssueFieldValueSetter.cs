/*
 * Sets or clears the date on a read-only date field view model and returns whether it changed;
 * clearing means setting null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    public class ReadOnlyDateIssueFieldValueSetter : BaseIssueFieldValueSetter<DateTime?>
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
            var dateIssueField = CheckTypeAndCast<IssueEditReadOnlyDateFieldViewModel>(issueField);

            // Lifted nullable comparison: null equals null, so clearing an empty field returns
            // false; dates compare by ticks, so the same day with a different time of day counts
            // as a change.
            if (dateIssueField.PropertyContainer.Date == value)
            {
                return Task.FromResult(false);
            }

            // The date is written before the input info, and only when it differs.
            dateIssueField.PropertyContainer.Date = value;
            dateIssueField.IsolationContainer.DataInputInfo = dataInputInfo;
            return Task.FromResult(true);
        }

    }

}
