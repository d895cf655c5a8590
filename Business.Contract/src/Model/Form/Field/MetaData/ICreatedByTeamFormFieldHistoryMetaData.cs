/*
 * History metadata for a created-by-team field, holding the team id.
 */
using System;

namespace Business.Contract.Model.Form.Field.MetaData
{
    public interface ICreatedByTeamFormFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
        String TeamId { get; }
    }
}
