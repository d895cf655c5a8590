/*
 * Writes a nullable date into a date field view model and reports whether the value changed.
 * Clearing is the same as setting null. A value equal to the current one returns false and leaves
 * the stored data input info untouched. Otherwise the date is written first and the input info is
 * recorded on the isolation container.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    using DateIssueFieldValueSetterFunc = System.Action<BaseIssueEditFieldViewModel, IEnumerable<BaseIssueEditFieldViewModel>, System.DateTime?, IDataInputInfo>;

    public class DateIssueFieldValueSetter : BaseIssueFieldValueSetter<System.DateTime?>
    {
        protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
        {
            return SetFieldValueAsync(issueField, allIssueFields, default, dataInputInfo);
        }

        protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField,  IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, System.DateTime? value, IDataInputInfo dataInputInfo)
        {
            var dateField = CheckTypeAndCast<IssueEditDateFieldViewModel>(issueField);
            var currentValue = dateField.PropertyContainer.SelectedDate;
            // Lifted equality treats two nulls as equal and null against a date as unequal, so
            // clearing an empty field returns false.
            if (currentValue == value)
            {
                return Task.FromResult(false);
            }

            dateField.PropertyContainer.SelectedDate = value;
            // The input info is replaced only when the date actually changes, so a no-op call
            // keeps the previous source information.
            dateField.IsolationContainer.DataInputInfo = dataInputInfo;
            return Task.FromResult(true);
        }
    }
}
