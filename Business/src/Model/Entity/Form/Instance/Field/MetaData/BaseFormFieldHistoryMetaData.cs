/*
 * Abstract root of the form field history metadata classes, holding only the settable
 * DataInputInfo that each subclass inherits.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field.MetaData;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal abstract class BaseFormFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
        /// <inheritdoc />
        public IDataInputInfo DataInputInfo { get; set; }
    }
}
