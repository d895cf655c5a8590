/*
 * Turns an embedded Realm header display field template into an entity subclass chosen by its
 * stored field-type string. For the Attribute, Field and Text types, the Attributes JSON string is
 * parsed into a string dictionary and one key is read: "attribute" goes through the enum
 * converter, "text" is copied, and "versionReference" is looked up among the owning issue
 * template's field templates in the same Realm. A referenced field template is converted and
 * attached at once. Any other type yields an unsupported placeholder. The resolution step waits
 * only for that referenced field template, if one exists, and then synchronizes the entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Item.Template;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Model.Entity.Issue;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue
{
    class RealmIssueHeaderDisplayFieldTemplateManagedEntityConverter : AbstractManagedEntityConverter<RealmEmbeddedIssueHeaderDisplayFieldTemplate, IIssueHeaderDisplayFieldTemplate>
    {
        #region Fields

        /// <summary>
        /// Turn stored strings into the field type and the header attribute enum values.
        /// </summary>
        private readonly IEnumConverter<HeaderDisplayFieldType> _fieldTypeConverter;
        private readonly IEnumConverter<IssueHeaderDisplayAttribute> _attributeConverter;

        /// <summary>
        /// Only the Field branch uses this, to convert the issue field template named by a version
        /// reference.
        /// </summary>
        private readonly IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> _issueFieldTemplateConverter;

        #endregion

        public RealmIssueHeaderDisplayFieldTemplateManagedEntityConverter(
                IEnumConverter<HeaderDisplayFieldType> fieldTypeConverter,
                IEnumConverter<IssueHeaderDisplayAttribute> attributeConverter,
                IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> issueFieldTemplateConverter,
                IEntitySynchronizer<IIssueHeaderDisplayFieldTemplate> entitySynchronizer)
            : base(entitySynchronizer)
        {
            fieldTypeConverter.AssertNotNull(nameof(fieldTypeConverter));
            attributeConverter.AssertNotNull(nameof(attributeConverter));
            issueFieldTemplateConverter.AssertNotNull(nameof(issueFieldTemplateConverter));

            _fieldTypeConverter = fieldTypeConverter;
            _attributeConverter = attributeConverter;

            _issueFieldTemplateConverter = issueFieldTemplateConverter;
        }

        protected override IUnresolvedEntity<IIssueHeaderDisplayFieldTemplate> DoConversion(
                RealmEmbeddedIssueHeaderDisplayFieldTemplate data,
                IConversionContext conversionContext,
                Func<IIssueHeaderDisplayFieldTemplate, Func<Func<Task>, IUnresolvedEntity<IIssueHeaderDisplayFieldTemplate>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            BaseIssueHeaderDisplayFieldTemplate entity;

            // The parsed type picks the subclass to build; any value other than Attribute, Field
            // or Text falls through to the unsupported branch.
            HeaderDisplayFieldType fieldType = _fieldTypeConverter.FromString(data.FieldType);
            // Stays null unless the Field branch finds a matching issue field template, and the
            // resolution step checks for that.
            IUnresolvedEntity<IIssueFieldTemplate> unresolvedIssueFieldTemplate = null;

            if (fieldType == HeaderDisplayFieldType.Attribute)
            {
                // Init parses the Attributes JSON and stamps the field type onto the new instance
                // before the key lookup below.
                IssueAttributeHeaderDisplayFieldTemplate issueAttributeFieldTemplate = Init(data,
                        fieldType,
                        new IssueAttributeHeaderDisplayFieldTemplate(data.Id),
                        out IDictionary<string, string> attrs);

                // If the "attribute" key is missing, Attribute keeps its default value.
                if (attrs.TryGetValue("attribute", out string attributeStr))
                {
                    issueAttributeFieldTemplate.Attribute = _attributeConverter.FromString(attributeStr);
                }

                entity = issueAttributeFieldTemplate;
            }
            else if (fieldType == HeaderDisplayFieldType.Field)
            {
                IssueFieldHeaderDisplayFieldTemplate issueFieldFieldTemplate = Init(data,
                        fieldType,
                        new IssueFieldHeaderDisplayFieldTemplate(data.Id),
                        out IDictionary<string, string> attrs);

                // Requires this header field to sit inside a display template whose parent is an
                // issue template, since both parents are cast and dereferenced.
                if (attrs.TryGetValue("versionReference", out string versionReference))
                {
                    var issueDisplayTemplate = data.Parent as RealmEmbeddedIssueDisplayTemplate;
                    var issueTemplate = issueDisplayTemplate.Parent as RealmIssueTemplate;

                    // Searches the whole Realm for field templates of the same issue template with
                    // a matching version reference. Only the first match is used; with no match,
                    // FieldTemplate stays unset and nothing is resolved later.
                    RealmIssueFieldTemplate realmIssueFieldTemplate = data.Realm.All<RealmIssueFieldTemplate>()
                            .Where(t => t.IssueTemplateId == issueTemplate.Id && t.VersionReference == versionReference)
                            .FirstOrDefault();

                    if (realmIssueFieldTemplate != null)
                    {
                        unresolvedIssueFieldTemplate = _issueFieldTemplateConverter.Convert(realmIssueFieldTemplate, conversionContext);
                        // Attached unresolved; its resolution is awaited in the completion
                        // delegate.
                        issueFieldFieldTemplate.FieldTemplate = unresolvedIssueFieldTemplate.Entity;
                    }
                }

                entity = issueFieldFieldTemplate;
            }
            else if (fieldType == HeaderDisplayFieldType.Text)
            {
                IssueTextHeaderDisplayFieldTemplate issueTextFieldTemplate = Init(data,
                        fieldType,
                        new IssueTextHeaderDisplayFieldTemplate(data.Id),
                        out IDictionary<string, string> attrs);

                // The text value is copied as stored, and a missing key leaves Text unset.
                if (attrs.TryGetValue("text", out string text))
                {
                    issueTextFieldTemplate.Text = text;
                }

                entity = issueTextFieldTemplate;
            }
            else
            {
                // Init is not called for this type, so neither Attributes is parsed nor FieldType
                // assigned.
                var issueUnsupported = new IssueUnsupportedHeaderDisplayFieldTemplate(data.Id);
                entity = issueUnsupported;
            }

            // Called only after the concrete subclass is chosen, so the factory receives the final
            // entity instance.
            var completion = unresolvedEntityFactory(entity);

            return completion(
                    async () =>
                    {
                        // Awaits the single referenced field template's resolution, or a completed
                        // task when no field template was found.
                        await Task.WhenAll(
                                unresolvedIssueFieldTemplate != null ? unresolvedIssueFieldTemplate.ResolveAsync() : Task.CompletedTask);
                        // Synchronization follows resolution, so a failing field template
                        // resolution leaves this entity unsynchronized.
                        entity.SynchronizeThrough(Synchronizer);
                    });
        }

        protected override string GetId(RealmEmbeddedIssueHeaderDisplayFieldTemplate data)
        {
            return data.Id;
        }

        /// <summary>
        /// Deserializes the Attributes JSON into a string dictionary for the caller and sets
        /// FieldType on the given instance. It returns that same instance under its concrete type,
        /// so each branch can set its subclass-specific member. For example, Attributes
        /// {"text":"Open"} yields attrs["text"] == "Open".
        /// </summary>
        private TDisplayFieldTemplate Init<TDisplayFieldTemplate>(
                RealmEmbeddedIssueHeaderDisplayFieldTemplate data,
                HeaderDisplayFieldType fieldType,
                TDisplayFieldTemplate displayFieldTemplate,
                out IDictionary<string, string> attrs)
            where TDisplayFieldTemplate : BaseIssueHeaderDisplayFieldTemplate
        {
            attrs = JsonConvert.DeserializeObject<IDictionary<string, string>>(data.Attributes);
            displayFieldTemplate.FieldType = fieldType;

            return displayFieldTemplate;
        }
    }
}
