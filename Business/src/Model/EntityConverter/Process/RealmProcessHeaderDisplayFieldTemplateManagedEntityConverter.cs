/*
 * Converts an embedded Realm header display field template into one of the process header display
 * field template entities, chosen from the stored field type. The attribute, field and text kinds
 * go through Init, which parses the stored JSON attributes into a string dictionary and sets
 * FieldType. Each branch then reads its own keys from that dictionary. The field kind also looks
 * up the referenced form field template in the Realm and converts it, and only that conversion
 * needs awaiting before synchronization. Any other type yields an unsupported template with no
 * attributes parsed and no FieldType set.
 */
using Common.Extension;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Business.Contract.Model.Process;
using Common.Contract.Converter;
using Data.RealmDatabase.Model.Process;
using EntitySynchronizer.Contract.Synchronizer;
using System.Linq;
using Data.RealmDatabase.Model.Form.Field;
using Business.Contract.Model.Form.Field;
using Newtonsoft.Json;
using Business.Model.Entity.Process;
using Business.Model.Entity.Form.Field;
using Business.Contract.Model.Common.Item;
using Business.Contract.Model.Common.Item.Template;
using EntitySynchronizer.Extensions;
using Business.Contract.Model.User;
using Business.Contract.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Model.Team;

namespace Business.Model.EntityConverter.Process
{
    internal class RealmProcessHeaderDisplayFieldTemplateManagedEntityConverter : AbstractManagedEntityConverter<RealmEmbeddedProcessHeaderDisplayFieldTemplate, IProcessHeaderDisplayFieldTemplate>
    {
        private readonly IEnumConverter<HeaderDisplayFieldType> _fieldTypeConverter;
        private readonly IEnumConverter<ProcessHeaderDisplayAttribute> _attributeConverter;
        private readonly IEntityConverter<RealmFormFieldTemplate, IFormFieldTemplate> _formFieldTemplateConverter;

        public RealmProcessHeaderDisplayFieldTemplateManagedEntityConverter(
            IEnumConverter<HeaderDisplayFieldType> fieldTypeConverter,
            IEnumConverter<ProcessHeaderDisplayAttribute> attributeConverter,
            IEntityConverter<RealmFormFieldTemplate, IFormFieldTemplate> formFieldTemplateConverter,
            IEntitySynchronizer<IProcessHeaderDisplayFieldTemplate> entitySynchronizer) : base(entitySynchronizer)
        {
            fieldTypeConverter.AssertNotNull(nameof(fieldTypeConverter));
            attributeConverter.AssertNotNull(nameof(attributeConverter));
            formFieldTemplateConverter.AssertNotNull(nameof(formFieldTemplateConverter));

            _fieldTypeConverter = fieldTypeConverter;
            _attributeConverter = attributeConverter;
            _formFieldTemplateConverter = formFieldTemplateConverter;
        }

        protected override IUnresolvedEntity<IProcessHeaderDisplayFieldTemplate> DoConversion(RealmEmbeddedProcessHeaderDisplayFieldTemplate data, IConversionContext conversionContext, Func<IProcessHeaderDisplayFieldTemplate, Func<Func<Task>, IUnresolvedEntity<IProcessHeaderDisplayFieldTemplate>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var fieldType = _fieldTypeConverter.FromString(data.FieldType);
            // Stays null unless the field branch finds a matching form field template; the final
            // callback checks for that.
            IUnresolvedEntity<IFormFieldTemplate> unresolvedProcessFieldTemplate = null;
            BaseProcessHeaderDisplayFieldTemplate entity;

            if (fieldType == HeaderDisplayFieldType.Attribute)
            {
                var attribute = Init<ProcessAttributeHeaderDisplayFieldTemplate>(
                    data,
                    fieldType,
                    new ProcessAttributeHeaderDisplayFieldTemplate(data.Id),
                    out var attrs);

                // A missing "attribute" key leaves Attribute at its default instead of failing.
                if (attrs.TryGetValue("attribute", out var attrString))
                {
                    attribute.Attribute = _attributeConverter.FromString(attrString);
                }

                entity = attribute;
            }
            else if (fieldType == HeaderDisplayFieldType.Field)
            {
                var templateField = Init<ProcessFieldHeaderDisplayFieldTemplate>(
                    data,
                    fieldType,
                    new ProcessFieldHeaderDisplayFieldTemplate(data.Id),
                    out var attrs);

                // Both keys must be present. If either is missing, the template keeps only its
                // FieldType and no form field template is looked up.
                if (attrs.TryGetValue("versionReference", out var versionReference) && attrs.TryGetValue("formTemplateCode", out var formTemplateCode))
                {
                    // Walks up two parents to reach the owning process template. This relies on
                    // the header field sitting inside a display template that belongs to a process
                    // template.
                    var embeddedFieldTemplate = (data.Parent as RealmEmbeddedProcessDisplayTemplate).Parent as RealmProcessTemplate;

                    templateField.FormTemplateCode = formTemplateCode;

                    // Form templates are matched by Code, and the first match is used if several
                    // share the same code.
                    var formTemplate = embeddedFieldTemplate.FormsTemplates.FirstOrDefault(t => t.Code == formTemplateCode);
                    var formTemplateId = formTemplate?.Id ?? string.Empty;

                    // The field template is found by pairing the form template's Id with the
                    // stored versionReference, so it is queried across the whole Realm rather than
                    // read from the process template.
                    var formFieldTemplate = data.Realm.All<RealmFormFieldTemplate>()
                        .Where(t => t.FormTemplateId == formTemplateId && t.VersionReference == versionReference)
                        .FirstOrDefault();

                    // When no form template or field template matches, FieldTemplate is left unset
                    // and nothing is added to the resolution work.
                    if (formFieldTemplate != null)
                    {
                        unresolvedProcessFieldTemplate = _formFieldTemplateConverter.Convert(formFieldTemplate, conversionContext);
                        templateField.FieldTemplate = unresolvedProcessFieldTemplate.Entity;
                    }
                }

                entity = templateField;
            }
            else if (fieldType == HeaderDisplayFieldType.Text)
            {
                var text = Init<ProcessTextHeaderDisplayFieldTemplate>(
                    data,
                    fieldType,
                    new ProcessTextHeaderDisplayFieldTemplate(data.Id),
                    out var attrs);

                // For example, Attributes of {"text":"Total"} sets Text to "Total"; without the
                // key, Text stays unset.
                if (attrs.TryGetValue("text", out var textString))
                {
                    text.Text = textString;
                }

                entity = text;
            }
            else
            {
                var unsupported = new ProcessUnsupportedHeaderDisplayFieldTemplate(data.Id);

                entity = unsupported;
            }

            // The factory is called only after the branch has built the concrete entity. A missing
            // field template conversion is replaced by a completed task, so WhenAll still has a
            // task to await.
            return unresolvedEntityFactory(entity)(async () =>
            {
                await Task.WhenAll(unresolvedProcessFieldTemplate?.ResolveAsync() ?? Task.CompletedTask);
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmEmbeddedProcessHeaderDisplayFieldTemplate data)
        {
            return data.Id;
        }

        private TDisplayFieldTemplate Init<TDisplayFieldTemplate>(
            RealmEmbeddedProcessHeaderDisplayFieldTemplate data,
            HeaderDisplayFieldType fieldType,
            TDisplayFieldTemplate displayFieldTemplate,
            out IDictionary<string, string> attrs) where TDisplayFieldTemplate : BaseProcessHeaderDisplayFieldTemplate
        {
            // The attributes are read straight into a string dictionary, so they must be a flat
            // JSON object whose values are all strings.
            attrs = JsonConvert.DeserializeObject<IDictionary<string, string>>(data.Attributes);
            displayFieldTemplate.FieldType = fieldType;

            return displayFieldTemplate;
        }
    }
}
