/*
 * Sets or clears the selected user of a user-list field and records how the value was entered.
 * Clearing is the same as setting a null user. The return value tells the caller whether the field
 * actually changed.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.User;
using Common.Extension;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    public class UserListIssueFieldValueSetter : BaseIssueFieldValueSetter<IUser>
    {
        protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
        {
            return SetFieldValueAsync(issueField, allIssueFields, null, dataInputInfo);
        }

        protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IUser value, IDataInputInfo dataInputInfo)
        {
            var userListFieldVm = CheckTypeAndCast<IssueEditUserListFieldViewModel>(issueField);
            // The same user, compared with ==, means no change. DataInputInfo is then left
            // untouched and false is returned.
            if (userListFieldVm.PropertyContainer.SelectedUser == value)
            {
                return Task.FromResult(false);
            }

            userListFieldVm.PropertyContainer.SelectedUser = value;
            // Written after the selection, so the caller's input info replaces any Manual reset
            // made by a ValueChanged subscriber while the selection changed.
            userListFieldVm.IsolationContainer.DataInputInfo = dataInputInfo;

            return Task.FromResult(true);
        }
    }
}
