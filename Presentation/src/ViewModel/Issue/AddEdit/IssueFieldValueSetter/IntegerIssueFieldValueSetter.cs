/*
 * Writes a nullable integer into an integer field view model and returns whether it changed.
 * Clearing reuses this path with null. An equal current value returns false without touching the
 * field. Otherwise the value is formatted as invariant-culture text and passed to the field's
 * SetValue along with the data input info.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Globalization;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    using IntegerIssueFieldValueSetterFunc = System.Action<BaseIssueEditFieldViewModel, IEnumerable<BaseIssueEditFieldViewModel>, int?>;

    public class IntegerIssueFieldValueSetter : BaseIssueFieldValueSetter<int?>
    {
        protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
        {
            return SetFieldValueAsync(issueField, allIssueFields, default, dataInputInfo);
        }

        protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, int? value, IDataInputInfo dataInputInfo)
        {
            var integerField = CheckTypeAndCast<IssueEditIntegerFieldViewModel>(issueField);
            var currentValue = integerField.PropertyContainer.Value;
            if (currentValue == value)
            {
                return Task.FromResult(false);
            }

            // Invariant formatting turns -1200 into "-1200" with the invariant minus sign,
            // independent of the UI culture; null passes null text, which clears the field.
            integerField.SetValue(value?.ToString(CultureInfo.InvariantCulture), dataInputInfo);
            return Task.FromResult(true);
        }
    }
}
