/*
 * Sets or clears a read-only decimal field by comparing with its current numeric value and, when
 * they differ, writing through the view model's string-based SetValue; clearing passes null.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    public class ReadOnlyDecimalIssueFieldValueSetter : BaseIssueFieldValueSetter<decimal?>
    {
        protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
        {
            return SetFieldValueAsync(issueField, allIssueFields, null, dataInputInfo);
        }

        protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields,
            decimal? value, IDataInputInfo dataInputInfo)
        {
            var decimalIssueField = CheckTypeAndCast<IssueEditReadOnlyDecimalFieldViewModel>(issueField);

            // Decimal equality ignores scale, so setting 2.5m against a stored 2.50m returns false
            // and nothing is written.
            if (decimalIssueField.PropertyContainer.Value == value)
            {
                return Task.FromResult(false);
            }

            // Invariant culture keeps '.' as the separator whatever the device locale, e.g.
            // 1234.5m becomes "1234.5"; null stays null.
            decimalIssueField.SetValue(value?.ToString(CultureInfo.InvariantCulture), dataInputInfo);
            return Task.FromResult(true);
        }

    }

}
