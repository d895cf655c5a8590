/*
 * Turns a stored field template record into an IFormFieldTemplate. Create copies the plain
 * columns, maps the FieldType and Type strings through the two enum converters and parses the Tags
 * JSON. DoConversion then parses metadata and field boxes into that same instance and returns it
 * wrapped with a deferred resolver. The entity must exist before the JSON converters run, because
 * each receives it. The entity reaches the base class's Synchronizer only when the returned
 * resolver runs.
 */
using System.Collections.Generic;
using EntitySynchronizer.Extensions;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.Template;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Model.Entity.Form.Field;
using Business.Model.MetaDataConverter;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Form.Field;
using EntitySynchronizer.Contract.Synchronizer;
using Newtonsoft.Json;
using FormFieldTemplate = Data.RealmDatabase.Model.Form.Field.RealmFormFieldTemplate;

namespace Business.Model.EntityConverter.Form.Field
{
    #region Type Declarations

    /// <summary>
    /// Converts a stored field template; type strings are mapped to enums and the JSON columns are
    /// parsed into metadata and field boxes.
    /// </summary>
    internal class RealmFormFieldTemplateManagedEntityConverter :
        AbstractManagedEntityConverter<FormFieldTemplate, IFormFieldTemplate>
    {
        #region Instance Fields
        
        /// <summary>
        /// Map the stored FieldType and Type strings to enum values; both are used only in Create.
        /// </summary>
        private readonly IEnumConverter<FormFieldTemplateContentType> _contentTypeConverter;
        private readonly IEnumConverter<FormFieldTemplateDataType> _dataTypeConverter;
        private readonly IMetaDataConverter<IFormFieldTemplate, IFormFieldTemplateMetaData> _metaDataConverter;

        /// <summary>
        /// Parses the FieldBoxes JSON column into a read-only collection of boxes, kept separate
        /// from the metadata parser.
        /// </summary>
        private readonly IMetaDataConverter<IFormFieldTemplate, IReadOnlyCollection<FormFieldTemplateFieldBox>>
            _fieldBoxConverter;

        #endregion

        #region Instance Constructors

        public RealmFormFieldTemplateManagedEntityConverter(IEntitySynchronizer<IFormFieldTemplate> formFieldTemplateSynchronizer,
            IEnumConverter<FormFieldTemplateContentType> contentTypeConverter,
            IEnumConverter<FormFieldTemplateDataType> dataTypeConverter,
            IMetaDataConverter<IFormFieldTemplate, IFormFieldTemplateMetaData> metaDataConverter,
            IMetaDataConverter<IFormFieldTemplate, IReadOnlyCollection<FormFieldTemplateFieldBox>> fieldBoxConverter)
            : base(formFieldTemplateSynchronizer)
        {
            // Each converter is null-checked here, so a missing dependency fails at construction
            // rather than partway through a conversion.
            contentTypeConverter.AssertNotNull(nameof(contentTypeConverter));
            dataTypeConverter.AssertNotNull(nameof(dataTypeConverter));
            metaDataConverter.AssertNotNull(nameof(metaDataConverter));
            fieldBoxConverter.AssertNotNull(nameof(fieldBoxConverter));

            _contentTypeConverter = contentTypeConverter;
            _dataTypeConverter = dataTypeConverter;
            _metaDataConverter = metaDataConverter;
            _fieldBoxConverter = fieldBoxConverter;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// The factory is called with the entity before any nested parsing, and the result it
        /// returns is called once at the end with the resolver, so callers get the entity straight
        /// away while its metadata links are still pending.
        /// </summary>
        protected override IUnresolvedEntity<IFormFieldTemplate> DoConversion(FormFieldTemplate data,
            IConversionContext conversionContext,
            System.Func<IFormFieldTemplate, System.Func<System.Func<Task>, IUnresolvedEntity<IFormFieldTemplate>>>
                unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            // The entity is built before the JSON columns are parsed because both metadata
            // converters take it as an argument.
            var entity = Create(data);
            var resultFactory = unresolvedEntityFactory(entity);

            // The metadata is parsed with the entity and context because it may carry links that
            // need later resolution.
            var unresolvedMetaData = _metaDataConverter.FromJson(data.Attributes, entity, conversionContext);
            // The parsed metadata is assigned now, before its links resolve, so readers of the
            // entity see metadata even while resolution is pending.
            entity.MetaData = unresolvedMetaData.MetaData;

            // Field boxes are parsed with no conversion context, and only the metadata is awaited
            // in the resolver below.
            var unresolvedFieldBoxes = _fieldBoxConverter.FromJson(data.FieldBoxes, entity, null);
            entity.FieldBoxes = unresolvedFieldBoxes.MetaData;

            // Synchronization waits for the metadata links to resolve.
            return resultFactory(async () =>
            {
                // The synchronizer sees the entity only after this wait completes; if metadata
                // resolution fails, SynchronizeThrough is not reached.
                await Task.WhenAll(unresolvedMetaData.ResolveAsync());
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        /// <summary>
        /// Returns the same Id that Create passes to the entity constructor, so both identify one
        /// record.
        /// </summary>
        protected override string GetId(FormFieldTemplate data)
        {
            return data.Id;
        }

        /// <summary>
        /// Tags must hold JSON text: for example, ["a","b"] yields a two-item collection, while the
        /// JSON literal null leaves Tags null.
        /// </summary>
        private Entity.Form.Field.FormFieldTemplate Create(FormFieldTemplate data)
        {
            return new Entity.Form.Field.FormFieldTemplate(data.Id)
            {
                IsMandatory = data.Mandatory,
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                ContentType = _contentTypeConverter.FromString(data.FieldType),
                DataType = _dataTypeConverter.FromString(data.Type),
                Page = data.Page,
                Tags = JsonConvert.DeserializeObject<IReadOnlyCollection<string>>(data.Tags),
                Property = data.Property,
                VersionReference = data.VersionReference
            };
        }

        #endregion
    }

    #endregion
}
