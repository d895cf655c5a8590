/*
 * History metadata for a created-by-user field, storing the user identifier as a plain settable
 * string.
 */
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class CreatedByUserFormFieldHistoryMetaData : BaseFormFieldHistoryMetaData, ICreatedByUserFormFieldHistoryMetaData
    {
        /// <inheritdoc />
        public string UserId { get; set; }
    }
}
