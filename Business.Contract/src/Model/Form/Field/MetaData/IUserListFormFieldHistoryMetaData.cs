/*
 * User list field history metadata, holding one user id.
 */
using System;

namespace Business.Contract.Model.Form.Field.MetaData
{
    public interface IUserListFormFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
        String UserId { get; }
    }
}
