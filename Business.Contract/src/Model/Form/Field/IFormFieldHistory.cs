/*
 * One recorded form field value: synchronizable, tracked by the creating user and team, tied to
 * its template, and carrying input metadata.
 */
using Business.Contract.Model.Common.Field.History;

namespace Business.Contract.Model.Form.Field
{
    public interface IFormFieldHistory : IEntity, ISynchronizable, ICreatedByUserEntity, ICreatedByTeamEntity, IFieldHistory
    {
        global::Business.Contract.Model.Form.Field.IFormFieldTemplate FormFieldTemplate { get; }
        global::Business.Contract.Model.Form.Field.MetaData.IFormFieldHistoryMetaData MetaData { get; }
    }
}
