/*
 * Sets or clears the selected team on a team list field and reports whether the selection changed;
 * clearing selects null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Team;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    public class TeamListIssueFieldValueSetter : BaseIssueFieldValueSetter<ITeam>
    {
        protected override Task<bool> ClearFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, IDataInputInfo dataInputInfo)
        {
            return SetFieldValueAsync(issueField, allIssueFields, null, dataInputInfo);
        }

        protected override Task<bool> SetFieldValueAsync(BaseIssueEditFieldViewModel issueField,
            IEnumerable<BaseIssueEditFieldViewModel> allIssueFields,
            ITeam value, IDataInputInfo dataInputInfo)
        {
            var teamIssueField = CheckTypeAndCast<IssueEditTeamListFieldViewModel>(issueField);

            // Both operands are typed as the ITeam interface, so this is reference equality:
            // another instance describing the same team counts as a change and is assigned, while
            // null against null returns false.
            if (teamIssueField.PropertyContainer.SelectedTeam == value)
            {
                return Task.FromResult(false);
            }

            teamIssueField.PropertyContainer.SelectedTeam = value;
            // Input info is stored only when the selection is replaced.
            teamIssueField.IsolationContainer.DataInputInfo = dataInputInfo;
            return Task.FromResult(true);
        }

    }

}
