/*
 * Team list field history metadata, holding one team id.
 */
using System;

namespace Business.Contract.Model.Form.Field.MetaData
{
    public interface ITeamListFormFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
        String TeamId { get; }
    }
}
