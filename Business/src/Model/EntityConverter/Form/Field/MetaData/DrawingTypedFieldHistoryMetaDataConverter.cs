/*
 * Converts drawing form field history metadata to and from JSON for fields whose template content
 * type is Drawing. The private mapper implements IDrawingFormFieldHistoryMetaData and derives from
 * the plain, non-computable mapper base. So on write only data input info is copied, and on read
 * the deserialized mapper is returned as it is.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class DrawingTypedFieldHistoryMetaDataConverter
        : BaseTypedFieldHistoryMetaDataConverter<IDrawingFormFieldHistoryMetaData>
    {
        public override FormFieldTemplateContentType HandlingFieldContentType =>
            FormFieldTemplateContentType.Drawing;

        protected override object ConvertToJsonMapper(
            IDrawingFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return DrawingFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override IDrawingFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // No conversion step follows, because the mapper already satisfies the contract
            // interface.
            return JsonConvert.DeserializeObject<DrawingFormFieldHistoryMetaDataJsonMapper>(json,
                jsonSerializerSettings);
        }

        private class DrawingFormFieldHistoryMetaDataJsonMapper
            : BaseFieldHistoryMetaDataJsonMapper, IDrawingFormFieldHistoryMetaData
        {
            public static DrawingFormFieldHistoryMetaDataJsonMapper From(
                IDrawingFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                // Only DataInputInfo is carried over. Unlike the Decimal mapper, this one has no
                // computation info to copy.
                return new DrawingFormFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo
                };
            }
        }
    }
}
