using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    /// <summary>
    /// A specialization of the <see cref="BaseFormFieldHistoryMetaData"/> for the <see cref="IUserListFormFieldHistoryMetaData"/>.
    /// </summary>
    internal class UserListFormFieldHistoryMetaData : BaseFormFieldHistoryMetaData, IUserListFormFieldHistoryMetaData
    {
        /// <summary>
        /// Gets or sets the selected user id.
        /// </summary>
        public string UserId { get; set; }
    }
}
