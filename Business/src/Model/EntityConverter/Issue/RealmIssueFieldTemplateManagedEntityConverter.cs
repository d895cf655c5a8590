/*
 * Builds an issue field template entity from a stored record and defers its synchronization until
 * its JSON parts resolve. Create copies the plain columns and parses the tags and the two enum
 * strings. The entity is then handed to the unresolved-entity factory, and two metadata converters
 * parse the Attributes and FieldBox JSON with that entity as their owner. Both parsed results are
 * assigned at once. The returned unresolved entity runs a deferred step that waits for both to
 * resolve and then synchronizes the template.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Issue.Field;
using Business.Model.Entity.Issue;
using Business.Model.MetaDataConverter;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using Newtonsoft.Json;

// ReSharper disable ConvertToUsingDeclaration

namespace Business.Model.EntityConverter.Issue
{
	/// <summary>
	/// Converts a stored issue field template, reading its metadata and field box from JSON, and
	/// attaches it to the field template synchronizer.
	/// </summary>
	internal class RealmIssueFieldTemplateManagedEntityConverter : AbstractManagedEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate>
	{
		/// <summary>
		/// Reads the record's FieldType column into ContentType, while _dataTypeConverter reads its
		/// Type column into DataType.
		/// </summary>
		private readonly IEnumConverter<IssueFieldTemplateContentType> _contentTypeConverter;
		private readonly IEnumConverter<IssueFieldTemplateDataType> _dataTypeConverter;
		/// <summary>
		/// Parses the Attributes JSON into metadata that names the field template as its owner.
		/// </summary>
		private readonly IMetaDataConverter<IIssueFieldTemplate, IIssueFieldTemplateMetaData> _metaDataConverter;
		/// <summary>
		/// Parses the separate FieldBox JSON column in the same way and with the same owner.
		/// </summary>
		private readonly IMetaDataConverter<IIssueFieldTemplate, IssueFieldTemplateFieldBox> _issueFieldTemplateFieldBoxConverter;

		public RealmIssueFieldTemplateManagedEntityConverter(IEnumConverter<IssueFieldTemplateContentType> contentTypeConverter, IEnumConverter<IssueFieldTemplateDataType> dataTypeConverter, IMetaDataConverter<IIssueFieldTemplate, IIssueFieldTemplateMetaData> metaDataConverter,
			IMetaDataConverter<IIssueFieldTemplate, IssueFieldTemplateFieldBox> issueFieldTemplateFieldBoxConverter, IEntitySynchronizer<IIssueFieldTemplate> entitySynchronizer) : base(entitySynchronizer)
		{
			// All four collaborators are checked, since every conversion uses each of them: the
			// enum converters in Create and the metadata converters in DoConversion.
			metaDataConverter.AssertNotNull(nameof(metaDataConverter));
			contentTypeConverter.AssertNotNull(nameof(contentTypeConverter));
			dataTypeConverter.AssertNotNull(nameof(dataTypeConverter));
			issueFieldTemplateFieldBoxConverter.AssertNotNull(nameof(issueFieldTemplateFieldBoxConverter));

			_contentTypeConverter = contentTypeConverter;
			_dataTypeConverter = dataTypeConverter;
			_metaDataConverter = metaDataConverter;
			_issueFieldTemplateFieldBoxConverter = issueFieldTemplateFieldBoxConverter;
		}

		protected override IUnresolvedEntity<IIssueFieldTemplate> DoConversion(RealmIssueFieldTemplate data, IConversionContext conversionContext, Func<IIssueFieldTemplate, Func<Func<Task>, IUnresolvedEntity<IIssueFieldTemplate>>> unresolvedEntityFactory)
		{
			data.AssertNotNull(nameof(data));

			IssueFieldTemplate entity = Create(data);
			// The factory receives the entity first because both metadata converters are given
			// this entity as their owner.
			Func<Func<Task>, IUnresolvedEntity<IIssueFieldTemplate>> resolveTask = unresolvedEntityFactory.Invoke(entity);

			IUnresolvedMetaData<IIssueFieldTemplateMetaData> unresolvedMetaData = _metaDataConverter.FromJson(data.Attributes, entity, conversionContext);
			// Metadata is assigned before it resolves; only the deferred step waits for
			// resolution.
			entity.MetaData = unresolvedMetaData.MetaData;
			// The field box is parsed with the same conversion context as the metadata, so both
			// share whatever lookups that context holds.
			IUnresolvedMetaData<IssueFieldTemplateFieldBox> unresolvedFieldBox = _issueFieldTemplateFieldBoxConverter.FromJson(data.FieldBox, entity, conversionContext);
			entity.FieldBox = unresolvedFieldBox.MetaData;

			return resolveTask.Invoke(async () =>
			{
				// The template is synchronized only after both the metadata and the field box have
				// resolved.
				await Task.WhenAll(unresolvedMetaData.ResolveAsync(), unresolvedFieldBox.ResolveAsync());

				entity.SynchronizeThrough(Synchronizer);
			});
		}

		/// <summary>
		/// The record's Id is also given to the IssueFieldTemplate constructor in Create, so the
		/// converter's key and the entity id always match.
		/// </summary>
		protected override string GetId(RealmIssueFieldTemplate data)
		{
			return data.Id;
		}

		private IssueFieldTemplate Create(RealmIssueFieldTemplate data)
		{
			// Tags must hold a JSON array of strings; the JSON literal null leaves Tags null.
			var entity = new IssueFieldTemplate(data.Id)
			{
				CreatedDate = data.CreatedDate,
				ReceivedDate = data.ReceivedDate,
				IsMandatory = data.Mandatory,
				Property = data.Property,
				Sort = data.Sort,
				Tags = JsonConvert.DeserializeObject<IReadOnlyCollection<string>>(data.Tags),
				VersionReference = data.VersionReference,
				ContentType = _contentTypeConverter.FromString(data.FieldType),
				DataType = _dataTypeConverter.FromString(data.Type),
			};

			return entity;
		}
	}
}
