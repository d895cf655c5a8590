/*
 * History metadata for a created-by-team field, storing the team identifier as a plain settable
 * string.
 */
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class CreatedByTeamFormFieldHistoryMetaData : BaseFormFieldHistoryMetaData, ICreatedByTeamFormFieldHistoryMetaData
    {
        /// <inheritdoc />
        public string TeamId { get; set; }
    }
}
