/*
 * History metadata for a created-by-user field, holding the user id.
 */
using System;

namespace Business.Contract.Model.Form.Field.MetaData
{
    public interface ICreatedByUserFormFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
        String UserId { get; }
    }
}
