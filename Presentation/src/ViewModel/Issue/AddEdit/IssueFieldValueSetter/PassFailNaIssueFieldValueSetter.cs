/*
 * Sets or clears a pass/fail/NA field on the edit view model and reports whether the stored value
 * actually changed; clearing is done by setting the None value through the same path.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    public class PassFailNaIssueFieldValueSetter : BaseIssueFieldValueSetter<PassFailNa>
    {
        protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
        {
            return SetFieldValueAsync(issueField, allIssueFields, PassFailNa.None, dataInputInfo);
        }

        protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields,
            PassFailNa value, IDataInputInfo dataInputInfo)
        {
            var checkBoxIssueField = CheckTypeAndCast<IssueEditPassFailNaFieldViewModel>(issueField);

            // An unchanged value returns false and leaves the field's DataInputInfo untouched, so
            // clearing a field already at None changes nothing.
            if (checkBoxIssueField.Value == value)
            {
                return Task.FromResult(false);
            }

            checkBoxIssueField.Value = value;
            // Input info is recorded only alongside a real change.
            checkBoxIssueField.IsolationContainer.DataInputInfo = dataInputInfo;
            return Task.FromResult(true);
        }

    }

}
