/*
 * Deserializes JSON text into a read-only collection of form field template field boxes. It wraps
 * the collection as metadata whose resolve task just returns that same collection, since nothing
 * else needs loading. Any deserialization failure surfaces as InvalidDynamicDataException carrying
 * the original JSON, and ToJson always throws NotSupportedException.
 */
using Business.Contract.Exceptions.ModelConversion;
using Business.Contract.Model;
using Business.Contract.Model.Form.Field;
using Business.Model.MetaDataConverter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Model.EntityConverter.MetaData
{
    internal class FormFieldTemplateFieldBoxConverter : IMetaDataConverter<IFormFieldTemplate, IReadOnlyCollection<FormFieldTemplateFieldBox>>
    {
        public IUnresolvedMetaData<IReadOnlyCollection<FormFieldTemplateFieldBox>> FromJson(string json, IFormFieldTemplate entity, IConversionContext conversionContext = null)
        {
            try
            {
                var meta = JsonConvert.DeserializeObject<IReadOnlyCollection<FormFieldTemplateFieldBox>>(json);
                Task<IReadOnlyCollection<FormFieldTemplateFieldBox>> ResolveMetaDataAsync() => Task.FromResult(meta);

                return new UnresolvedMetaData<IReadOnlyCollection<FormFieldTemplateFieldBox>>
                {
                    MetaData = meta,
                    ResolvingTaskFactory = ResolveMetaDataAsync,
                };
            }
            catch (Exception exception)
            {
                // This also covers a null json argument, which Json.NET rejects before parsing.
                throw new InvalidDynamicDataException(DynamicDataType.Json, json, exception);
            }
        }

        public string ToJson(IReadOnlyCollection<FormFieldTemplateFieldBox> meta)
        {
            throw new NotSupportedException();
        }
    }
}
