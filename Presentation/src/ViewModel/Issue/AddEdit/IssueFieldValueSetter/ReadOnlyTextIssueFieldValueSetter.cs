/*
 * Sets or clears the text of a read-only text field and returns true only when the text changes;
 * clearing sets null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    public class ReadOnlyTextIssueFieldValueSetter : BaseIssueFieldValueSetter<string>
    {
        protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
        {
            return SetFieldValueAsync(issueField, allIssueFields, null, dataInputInfo);
        }

        protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields,
            string value, IDataInputInfo dataInputInfo)
        {
            var textIssueField = CheckTypeAndCast<IssueEditReadOnlyTextFieldViewModel>(issueField);

            // String equality is ordinal and null differs from empty, so clearing a field that
            // holds "" returns true and replaces it with null.
            if (textIssueField.Text == value)
            {
                return Task.FromResult(false);
            }

            // SetText receives the input info, so that info is recorded only with a change.
            textIssueField.SetText(value, dataInputInfo);
            return Task.FromResult(true);
        }

    }

}
