/*
 * Converts a text input into a team for a setter that takes ITeam values, which is handed to the
 * base class. Each conversion loads every team from the team service and looks for one that
 * matches the text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Business.Contract.Model.Team;
using Business.Contract.Service.Team;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public class ConvertedTeamListFormFieldValueSetterDecorator : BaseConvertedFormFieldValueSetterDecorator<string, ITeam>
    {
        private readonly ITeamService _teamService;

        public ConvertedTeamListFormFieldValueSetterDecorator(IFormFieldValueSetter<ITeam> formFieldValueSetter, ITeamService teamService) : base(formFieldValueSetter)
        {
            teamService.AssertNotNull(nameof(teamService));

            _teamService = teamService;
        }

        /// <summary>
        /// Every call fetches the full team list again, since no result is kept between
        /// conversions.
        /// </summary>
        protected override async Task<ITeam?> ConvertAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, string inputValue, IDataInputInfo dataInputInfo)
        {
            // Matching then runs in memory over the whole list that is returned.
            var teams = await _teamService.GetAllTeamsAsync();

            // The first team whose name or id equals the input wins; null when none matches, with
            // no error raised.
            return teams.FirstOrDefault(u => u.Name == inputValue || u.Id == inputValue);
        }
    }
}
