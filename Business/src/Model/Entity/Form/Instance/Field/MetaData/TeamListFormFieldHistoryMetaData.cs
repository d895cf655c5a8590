/*
 * History metadata for a team list field, storing the selected team identifier as a plain string.
 */
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class TeamListFormFieldHistoryMetaData : BaseFormFieldHistoryMetaData, ITeamListFormFieldHistoryMetaData
    {
        /// <inheritdoc />
        public string TeamId { get; set; }
    }
}
