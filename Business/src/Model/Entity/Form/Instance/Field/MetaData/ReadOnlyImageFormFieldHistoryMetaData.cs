/*
 * History metadata for a read-only image field: unlike the editable image class, it keeps only the
 * FileFormatType.
 */
using Business.Contract.Model.Form.Field.MetaData;
using Common.Contract;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class ReadOnlyImageFormFieldHistoryMetaData : BaseFormFieldHistoryMetaData, IReadOnlyImageFormFieldHistoryMetaData
    {
        /// <inheritdoc />
        public FileFormatType ImageType { get; set; }
    }
}
