/*
 * Converts a text value into a team for the inner setter passed to the base. It loads every team
 * from the team service on each call and returns the first team whose Name or Id equals the value.
 * No cached list is kept, so repeated conversions each query the service.
 */
using Business.Contract.Model.Team;
using Business.Contract.Service.Team;
using Presentation.ViewModel.Issue.AddEdit.Field;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Extension;

namespace Presentation.ViewModel.Issue.AddEdit.IssueFieldValueSetter
{
    using IssueFieldValueSetterFunc = System.Func<BaseIssueEditFieldViewModel, IEnumerable<BaseIssueEditFieldViewModel>, string, Task<IEnumerable<string>>>;
    using TeamListIssueFieldValueSetterFunc = System.Func<BaseIssueEditFieldViewModel, IEnumerable<BaseIssueEditFieldViewModel>, ITeam, Task>;

    public class ConvertedTeamListIssueFieldValueSetterDecorator : ConvertedIssueFieldValueSetterDecoratorBase<string, ITeam>
    {
        private readonly ITeamService _teamService;

        public ConvertedTeamListIssueFieldValueSetterDecorator(IIssueFieldValueSetter<ITeam> innerIssueFieldValueSetter,
            ITeamService teamService)
            : base(innerIssueFieldValueSetter)
        {
            teamService.AssertNotNull(nameof(teamService));

            _teamService = teamService;
        }

        protected override async Task<ITeam> ConvertAsync(BaseIssueEditFieldViewModel issueField, IEnumerable<BaseIssueEditFieldViewModel> allIssueFields, string value)
        {
            var potentialTeams = await _teamService.GetAllTeamsAsync();
            // String == is an ordinal, case-sensitive comparison; the first match in the service's
            // order wins, whether by name or by id, and no match yields null.
            return potentialTeams.FirstOrDefault(u => u.Name == value || u.Id == value);
        }
    }
}
