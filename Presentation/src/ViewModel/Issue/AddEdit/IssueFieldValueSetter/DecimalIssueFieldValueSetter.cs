/*
 * Writes a nullable decimal into a decimal field view model and reports whether it changed.
 * Clearing goes through the same method with null. The new value is compared with the container's
 * current value, and an equal value returns false without writing. A changed value is handed to
 * the field's SetValue as invariant-culture text together with the data input info.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Globalization;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    using DecimalIssueFieldValueSetterFunc = System.Action<BaseIssueEditFieldViewModel, IEnumerable<BaseIssueEditFieldViewModel>, decimal?, IDataInputInfo>;

    public class DecimalIssueFieldValueSetter : BaseIssueFieldValueSetter<decimal?>
    {
        protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
        {
            return SetFieldValueAsync(issueField, allIssueFields, default, dataInputInfo);
        }

        protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, decimal? value, IDataInputInfo dataInputInfo)
        {
            var decimalField = CheckTypeAndCast<IssueEditDecimalFieldViewModel>(issueField);
            var currentValue = decimalField.PropertyContainer.Value;
            // Decimal equality ignores trailing zeros, so 1.50m against a stored 1.5m counts as
            // unchanged and returns false.
            if (currentValue == value)
            {
                return Task.FromResult(false);
            }

            // Invariant formatting makes 1.5m become "1.5" whatever the UI culture is, and a null
            // value passes null text, which clears the field.
            decimalField.SetValue(value?.ToString(CultureInfo.InvariantCulture), dataInputInfo);
            return Task.FromResult(true);
        }
    }
}
