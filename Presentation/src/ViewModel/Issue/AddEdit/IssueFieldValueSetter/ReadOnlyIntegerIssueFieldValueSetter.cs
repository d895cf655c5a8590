/*
 * Sets or clears a read-only integer field by comparing with its current value and, when they
 * differ, passing the number as text together with the input info to the view model's SetValue;
 * clearing passes null.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    public class ReadOnlyIntegerIssueFieldValueSetter : BaseIssueFieldValueSetter<int?>
    {
        protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
        {
            return SetFieldValueAsync(issueField, allIssueFields, null, dataInputInfo);
        }

        protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields,
            int? value, IDataInputInfo dataInputInfo)
        {
            var integerIssueField = CheckTypeAndCast<IssueEditReadOnlyIntegerFieldViewModel>(issueField);

            if (integerIssueField.PropertyContainer.Value == value)
            {
                return Task.FromResult(false);
            }

            // Invariant formatting gives plain digits with a leading minus and no grouping, e.g.
            // -1500 becomes "-1500"; null is passed as null.
            integerIssueField.SetValue(value?.ToString(CultureInfo.InvariantCulture), dataInputInfo);
            return Task.FromResult(true);
        }

    }

}
