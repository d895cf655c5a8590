/*
 * Turns a stored display field template into a domain display field template, choosing the
 * concrete subclass from the stored field type string. Attribute, Field and Text types parse a
 * JSON attribute map through Init; any other type yields an unsupported template with only its id.
 * For the Field type, a referenced field template is looked up in the same database and converted
 * in the shared conversion context. The returned unresolved entity waits for that nested template,
 * when one exists, before synchronizing the display field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Issue.Field;
using Business.Model.Entity.Issue;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using Newtonsoft.Json;

// ReSharper disable ConvertToUsingDeclaration

namespace Business.Model.EntityConverter.Issue
{
	internal class RealmIssueDisplayFieldTemplateManagedEntityConverter : AbstractManagedEntityConverter<RealmEmbeddedIssueDisplayFieldTemplate, IIssueDisplayFieldTemplate>
	{
		/// <summary>
		/// Maps the stored field type string to the enum that selects the branch in DoConversion.
		/// </summary>
		private readonly IEnumConverter<IssueDisplayFieldType> _fieldTypeConverter;
		/// <summary>
		/// Used only for Attribute fields, to parse the "attribute" value in the attribute map.
		/// </summary>
		private readonly IEnumConverter<IssueDisplayAttribute> _attributeConverter;
		/// <summary>
		/// Used only for Field fields, to convert the field template found by version reference.
		/// </summary>
		private readonly IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> _issueFieldTemplateConverter;

		public RealmIssueDisplayFieldTemplateManagedEntityConverter(IEnumConverter<IssueDisplayFieldType> fieldTypeConverter, IEnumConverter<IssueDisplayAttribute> attributeConverter, IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> issueFieldTemplateConverter, 
			IEntitySynchronizer<IIssueDisplayFieldTemplate> entitySynchronizer) : base(entitySynchronizer)
		{
			fieldTypeConverter.AssertNotNull(nameof(fieldTypeConverter));
			attributeConverter.AssertNotNull(nameof(attributeConverter));
			issueFieldTemplateConverter.AssertNotNull(nameof(issueFieldTemplateConverter));
			
			_fieldTypeConverter = fieldTypeConverter;
			_attributeConverter = attributeConverter;
			_issueFieldTemplateConverter = issueFieldTemplateConverter;
		}

		protected override IUnresolvedEntity<IIssueDisplayFieldTemplate> DoConversion(RealmEmbeddedIssueDisplayFieldTemplate data, IConversionContext conversionContext, Func<IIssueDisplayFieldTemplate, Func<Func<Task>, IUnresolvedEntity<IIssueDisplayFieldTemplate>>> unresolvedEntityFactory)
		{
			data.AssertNotNull(nameof(data));

			BaseIssueDisplayFieldTemplate entity;
			// Any value that does not map to Attribute, Field or Text falls through to the
			// unsupported branch.
			IssueDisplayFieldType fieldType = _fieldTypeConverter.FromString(data.FieldType);
			// Stays null unless a Field entry finds a matching field template, and the resolve
			// step then has nothing extra to await.
			IUnresolvedEntity<IIssueFieldTemplate> unresolvedIssueFieldTemplate = null;

			IDictionary<string, string> attrs;

			if (fieldType == IssueDisplayFieldType.Attribute)
			{
				IssueAttributeDisplayFieldTemplate attributeField = Init(data, fieldType, new IssueAttributeDisplayFieldTemplate(data.Id), out attrs);

				// A missing "attribute" key leaves Attribute at its default value.
				if (attrs.TryGetValue("attribute", out string attribute))
					attributeField.Attribute = _attributeConverter.FromString(attribute);

				entity = attributeField;
			}
			else if (fieldType == IssueDisplayFieldType.Field)
			{
				IssueFieldDisplayFieldTemplate issueFieldField = Init(data, fieldType, new IssueFieldDisplayFieldTemplate(data.Id), out attrs);

				if (attrs.TryGetValue("versionReference", out string versionReference))
				{
					// The display field's parent is an embedded display template, whose parent is
					// the issue template; its id scopes the version reference lookup.
					var embeddedDisplay = data.Parent as RealmEmbeddedIssueDisplayTemplate;
					var issueTemplate = embeddedDisplay.Parent as RealmIssueTemplate;

					// Takes the first field template of this issue template with the same version
					// reference; with no match, FieldTemplate stays unset.
					var field = data.Realm.All<RealmIssueFieldTemplate>().Where(t => t.IssueTemplateId == issueTemplate.Id && t.VersionReference == versionReference).FirstOrDefault();

					if (field != null)
					{
						// The nested entity is assigned at once, before it is resolved, so the
						// reference exists while resolution is still pending.
						unresolvedIssueFieldTemplate = _issueFieldTemplateConverter.Convert(field, conversionContext);
						issueFieldField.FieldTemplate = unresolvedIssueFieldTemplate.Entity;
					}
				}

				entity = issueFieldField;
			}
			else if (fieldType == IssueDisplayFieldType.Text)
			{
				IssueTextDisplayFieldTemplate textField = Init(data, fieldType, new IssueTextDisplayFieldTemplate(data.Id), out attrs);

				if (attrs.TryGetValue("text", out string text))
					textField.Text = text;

				entity = textField;
			}
			else
			{
				// Skips Init, so Sort, FieldType, Icon and the attribute JSON are never read for
				// unsupported types.
				var unsupportedField = new IssueUnsupportedDisplayFieldTemplate(data.Id);

				entity = unsupportedField;
			}

			// The entity is handed to the factory first; the returned function then takes the
			// deferred resolve step.
			Func<Func<Task>, IUnresolvedEntity<IIssueDisplayFieldTemplate>> resolveTask = unresolvedEntityFactory.Invoke(entity);

			return resolveTask.Invoke(async () =>
			{
				// Coalescing to a completed task lets non-Field entries, and Field entries without
				// a match, go straight to synchronizing.
				await Task.WhenAll((unresolvedIssueFieldTemplate?.ResolveAsync() ?? Task.CompletedTask));

				// Runs only after the nested field template has resolved.
				entity.SynchronizeThrough(Synchronizer);

			});
		}

		protected override string GetId(RealmEmbeddedIssueDisplayFieldTemplate data)
		{
			return data.Id;
		}

		/// <summary>
		/// Shared setup for the three known types: it parses Attributes as a flat string-to-string
		/// JSON object and copies Sort, FieldType and the optional "icon" value; for example
		/// {"icon":"a","text":"b"} on a Text entry sets Icon to "a", and DoConversion then sets
		/// Text to "b".
		/// </summary>
		TDisplayFieldTemplate Init<TDisplayFieldTemplate>(RealmEmbeddedIssueDisplayFieldTemplate data, IssueDisplayFieldType fieldType, TDisplayFieldTemplate displayFieldTemplate, out IDictionary<string, string> attrs) where TDisplayFieldTemplate : BaseIssueDisplayFieldTemplate
		{
			attrs = JsonConvert.DeserializeObject<IDictionary<string, string>>(data.Attributes);
			displayFieldTemplate.Sort = data.Sort;
			displayFieldTemplate.FieldType = fieldType;

			if (attrs.TryGetValue("icon", out string icon))
				displayFieldTemplate.Icon = icon;

			return displayFieldTemplate;
		}
	}
}
