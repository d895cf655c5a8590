/*
 * Sets or clears an editable text field, turning line breaks into spaces for single-line templates
 * before comparing, and returns whether the stored text changed. Clearing sets the empty string
 * rather than null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    public class TextIssueFieldValueSetter : BaseIssueFieldValueSetter<string>
    {
        protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
        {
            return SetFieldValueAsync(issueField, allIssueFields, string.Empty, dataInputInfo);
        }

        protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields,
            string value, IDataInputInfo dataInputInfo)
        {
            var textIssueField = CheckTypeAndCast<IssueEditTextFieldViewModel>(issueField);
            // When the template is not multi-line, each line feed becomes a space, so two words
            // split across lines end up separated by a space; null or empty values skip this.
            if (!(textIssueField.IssueFieldTemplate.MetaData as ITextFieldTemplateMetaData).MultiLine &&
                !string.IsNullOrEmpty(value))
            {
                value = value.Replace("\n", " ");
            }

            // The comparison uses the adjusted text, so input that differs from the stored text
            // only by those line feeds counts as unchanged.
            if (textIssueField.Text == value)
            {
                return Task.FromResult(false);
            }

            textIssueField.SetText(value, dataInputInfo);
            return Task.FromResult(true);
        }

    }

}
