/*
 * External reference field history metadata adds no members to the non-computable base.
 */
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class ExternalReferenceFormFieldHistoryMetaData : BaseFormFieldHistoryMetaData, IExternalReferenceFormFieldHistoryMetaData
    {
    }
}
