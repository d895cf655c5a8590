/*
 * Setter for checkbox fields. Clearing means unchecking, and setting writes IsChecked and the data
 * input info only when the value actually changes. The returned bool reports whether anything
 * changed, and both results come back as already completed tasks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.Extension;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
	public class CheckboxIssueFieldValueSetter : BaseIssueFieldValueSetter<bool>
	{
		protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
		{
			// Calls the protected set overload, because the public wrapper has already applied the
			// editability check and suspensions around this call.
			return SetFieldValueAsync(issueField, allIssueFields, false, dataInputInfo);
		}

		protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, bool value, IDataInputInfo dataInputInfo)
		{
			var checkboxIssueField = CheckTypeAndCast<IssueEditCheckboxFieldViewModel>(issueField);
			// Example: for a field that is already checked and a value of true, this returns false
			// and leaves DataInputInfo as it was.
			if (checkboxIssueField.IsChecked == value)
			{
				return Task.FromResult(false);
			}
			checkboxIssueField.IsChecked = value;
			checkboxIssueField.IsolationContainer.DataInputInfo = dataInputInfo;

			return Task.FromResult(true);
		}
	}
}
