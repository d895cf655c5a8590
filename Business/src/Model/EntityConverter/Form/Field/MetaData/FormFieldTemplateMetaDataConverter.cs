/*
 * Turns a form field template's metadata JSON into the typed metadata class chosen by the entity's
 * ContentType. The result is returned as UnresolvedMetaData, whose factory first awaits any linked
 * entities and then returns the metadata. Most content types deserialize directly. Checkbox, Link,
 * List, ReadOnlyImage and ReadOnlyText go through intermediate classes: they copy selected fields,
 * convert the link format, or look up presets and a parent field template by id in the project
 * Realm. Those lookups block on ExecuteInRealmThreadAsync and hand every nested converter the same
 * conversion context. ToJson is not supported.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Exceptions.ModelConversion;
using Business.Contract.Manager;
using Business.Contract.Model;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Preset;
using Business.Model.MetaDataConverter;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Preset;
using Newtonsoft.Json;
using Business.Context.Project;
using Business.Extension.Context;
using Business.Contract.Exceptions;
using Realms;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    /// <summary>
    ///     Converts a <see cref="RealmFormFieldTemplate" /> to a <see cref="IFormFieldTemplate" />
    /// </summary>
    internal class FormFieldTemplateMetaDataConverter : IMetaDataConverter<IFormFieldTemplate, IFormFieldTemplateMetaData>
    {
        /// <summary>
        /// This field and the project context provider below are always used together to reach the
        /// project's Realm service for preset and parent template lookups.
        /// </summary>
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IEntityConverter<RealmPreset, IPreset> _presetEntityConverter;
        private readonly IEnumConverter<LinkFormat> _linkFormatEnumConverter;

        /// <summary>
        /// Set as a property rather than through the constructor. Only the List branch uses it, and
        /// only when the JSON carries a ParentFormFieldTemplateId, so it must be assigned before
        /// such metadata is converted.
        /// </summary>
        public IEntityConverter<RealmFormFieldTemplate, IFormFieldTemplate> FormFieldTemplateEntityConverter { get; set; }

        public FormFieldTemplateMetaDataConverter(
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IEntityConverter<RealmPreset, IPreset> presetEntityConverter,
            IEnumConverter<LinkFormat> linkFormatEnumConverter)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            presetEntityConverter.AssertNotNull(nameof(presetEntityConverter));
            linkFormatEnumConverter.AssertNotNull(nameof(linkFormatEnumConverter));
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _presetEntityConverter = presetEntityConverter;
            _linkFormatEnumConverter = linkFormatEnumConverter;
        }

        /// <inheritdoc />
        public IUnresolvedMetaData<IFormFieldTemplateMetaData> FromJson(
            string json,
            IFormFieldTemplate entity,
            IConversionContext conversionContext = null)
        {
            // Only exceptions thrown while FromJsonInternal runs are handled here. Anything thrown
            // later, when a caller runs the returned ResolvingTaskFactory, escapes this wrapper.
            try
            {
                return FromJsonInternal(json, entity, conversionContext);
            }
            catch (EntityNotFoundException)
            {
                // A missing referenced record passes through unchanged, so callers can tell it
                // apart from malformed JSON.
                throw;
            }
            catch (Exception ex)
            {
                // Deserialization errors, failed lookups and the parent template assertion all end
                // up here, carrying the raw json for diagnosis.
                throw new InvalidDynamicDataException(DynamicDataType.Json, json, ex);
            }
        }

        private IUnresolvedMetaData<IFormFieldTemplateMetaData> FromJsonInternal(
            string json,
            IFormFieldTemplate entity,
            IConversionContext conversionContext = null)
        {
            // Creating one context up front means every preset and parent template converted below
            // shares a single context, even when the caller passes none.
            conversionContext = conversionContext ?? ConversionContext.CreateNew();
            // Stays null for any ContentType the switch does not list.
            IFormFieldTemplateMetaData metaData = null;
            // Left null by branches that have nothing to resolve; the fallback after the switch
            // replaces it.
            Func<Task> resolvingTask = null;
            switch (entity.ContentType)
            {
                case FormFieldTemplateContentType.Checkbox:
                    // Only Options, Weighting and Placeholder are copied from the intermediate
                    // into the metadata.
                    var checkboxConversionIntermediate =
                        JsonConvert.DeserializeObject<CheckboxFieldTemplateMetaDataConversionIntermediate>(json);
                    metaData = new CheckboxFieldTemplateMetaData
                    {
                        Options = checkboxConversionIntermediate.Options,
                        Weighting = checkboxConversionIntermediate.Weighting,
                        Placeholder = checkboxConversionIntermediate.Placeholder
                    };
                    break;
                case FormFieldTemplateContentType.CreatedByUser:
                    // The content types handled by a single DeserializeObject call have no linked
                    // entities, so their resolver completes at once.
                    metaData = JsonConvert.DeserializeObject<CreatedByFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.CreatedByTeam:
                    metaData = JsonConvert.DeserializeObject<CreatedByTeamFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.CreatedDate:
                    metaData = JsonConvert.DeserializeObject<CreatedDateFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.Date:
                    metaData = JsonConvert.DeserializeObject<DateFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.DateTime:
                    metaData = JsonConvert.DeserializeObject<DateTimeFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.Decimal:
                    metaData = JsonConvert.DeserializeObject<DecimalFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.Drawing:
                    metaData = JsonConvert.DeserializeObject<DrawingFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.ExternalReference:
                    metaData = JsonConvert.DeserializeObject<ExternalReferenceFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.Image:
                    metaData = JsonConvert.DeserializeObject<ImageFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.Integer:
                    metaData = JsonConvert.DeserializeObject<IntegerFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.Link:
                    var linkFieldTemplateMetaDataConversionIntermediate = JsonConvert
                        .DeserializeObject<LinkFieldTemplateMetaDataConversionIntermediate>(json);
                    metaData = new LinkFieldTemplateMetaData
                    {
                        HasDocuments = linkFieldTemplateMetaDataConversionIntermediate.HasDocuments,
                        HasItems = linkFieldTemplateMetaDataConversionIntermediate.HasItems,
                        Placeholder = linkFieldTemplateMetaDataConversionIntermediate.Placeholder,
                        Weighting = linkFieldTemplateMetaDataConversionIntermediate.Weighting,
                        LinkFormat = _linkFormatEnumConverter.FromString(linkFieldTemplateMetaDataConversionIntermediate.Format ?? "")
                    };
                    break;
                case FormFieldTemplateContentType.List:
                    var intermediate = JsonConvert.DeserializeObject<ListFieldTemplateMetaDataConversionIntermediate>(json);
                    var result = new ListFieldTemplateMetaData
                    {
                        MultiLine = intermediate.MultiLine,
                        SourceType = intermediate.SourceType,
                        Weighting = intermediate.Weighting,
                        Placeholder = intermediate.Placeholder
                    };
                    // Declared outside the Realm callback so the callback can assign it and the
                    // resolving lambda below can capture it.
                    IUnresolvedEntity<IFormFieldTemplate> unresolvedFormFieldTemplate = null;
                    // An empty id or an unknown preset leaves Preset unset. The "as" cast also
                    // yields null if the found preset is not a list preset.
                    if (TryGetPresetByPresetId(intermediate.PresetId, conversionContext, out var unresolvedPreset))
                    {
                        result.Preset = unresolvedPreset.Entity as IListPreset;
                    }
                    // Whitespace-only ids are treated as absent, so no lookup is made for them.
                    if (!string.IsNullOrWhiteSpace(intermediate.ParentFormFieldTemplateId))
                    {
                        // GetAwaiter().GetResult() blocks until the Realm work finishes, so the
                        // parent template is set before this method returns. The find and the
                        // conversion both run inside the callback, where the realm is open.
                        _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                        {
                            var formFieldTemplate = realm.Find<RealmFormFieldTemplate>(intermediate.ParentFormFieldTemplateId);
                            if (formFieldTemplate == null)
                            {
                                // Unlike a missing preset, a missing parent template is an error.
                                // GetResult rethrows it unwrapped, and FromJson then passes it on
                                // unchanged.
                                throw new EntityNotFoundException(typeof(RealmFormFieldTemplate), intermediate.ParentFormFieldTemplateId);
                            }

                            unresolvedFormFieldTemplate = FormFieldTemplateEntityConverter.Convert(formFieldTemplate, conversionContext);
                            result.ParentFormFieldTemplate = unresolvedFormFieldTemplate.Entity;
                        }).GetAwaiter().GetResult();
                        // Runs after the wait and confirms that the callback actually ran and
                        // produced a converted template.
                        unresolvedFormFieldTemplate.AssertNotNull(nameof(unresolvedFormFieldTemplate));
                    }

                    metaData = result;
                    // Either reference may be absent and is then replaced by a completed task. For
                    // example, a List field with a preset but no parent id waits for the completed
                    // task and the preset's ResolveAsync.
                    resolvingTask = () => Task.WhenAll(
                        unresolvedFormFieldTemplate?.ResolveAsync() ?? Task.CompletedTask,
                        unresolvedPreset?.ResolveAsync() ?? Task.CompletedTask
                    );
                    break;
                case FormFieldTemplateContentType.Location:
                    metaData = JsonConvert.DeserializeObject<LocationFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.PassFailNa:
                    metaData = JsonConvert.DeserializeObject<PassFailNaFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.ProcessClientId:
                    metaData = JsonConvert.DeserializeObject<ProcessClientIdFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.ReadOnlyDate:
                    metaData = JsonConvert.DeserializeObject<ReadOnlyDateFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.ReadOnlyDateTime:
                    metaData = JsonConvert.DeserializeObject<ReadOnlyDateTimeFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.ReadOnlyDecimal:
                    metaData = JsonConvert.DeserializeObject<ReadOnlyDecimalFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.ReadOnlyInteger:
                    metaData = JsonConvert.DeserializeObject<ReadOnlyIntegerFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.ReadOnlyImage:
                    var readOnlyImageFieldTemplateMetaDataConversionIntermediate = JsonConvert
                        .DeserializeObject<ReadOnlyImageFieldTemplateMetaDataConversionIntermediate>(json);
                    var readOnlyImageFieldTemplateMetaData = new ReadOnlyImageFieldTemplateMetaData
                    {
                        Weighting = readOnlyImageFieldTemplateMetaDataConversionIntermediate.Weighting,
                        Placeholder = readOnlyImageFieldTemplateMetaDataConversionIntermediate.Placeholder,
                    };
                    // Resolution is scheduled only when a preset was found. A preset that is not
                    // an IImagePreset still gets resolved, but Preset stays null.
                    if (TryGetPresetByPresetId(readOnlyImageFieldTemplateMetaDataConversionIntermediate.PresetId, conversionContext, out var imageUnresolvedPreset))
                    {
                        readOnlyImageFieldTemplateMetaData.Preset = imageUnresolvedPreset.Entity as IImagePreset;
                        resolvingTask = () => Task.WhenAll(imageUnresolvedPreset.ResolveAsync());
                    }
                    else
                    {
                        // Equivalent to the fallback after the switch; set explicitly so both
                        // outcomes of the lookup assign the task.
                        resolvingTask = () => Task.CompletedTask;
                    }
                    metaData = readOnlyImageFieldTemplateMetaData;
                    break;
                case FormFieldTemplateContentType.ReadOnlyText:
                    var readOnlyTextFieldTemplateMetaDataConversionIntermediate = JsonConvert
                        .DeserializeObject<ReadOnlyTextFieldTemplateMetaDataConversionIntermediate>(json);
                    var readOnlyTextFieldTemplateMetaData = new ReadOnlyTextFieldTemplateMetaData
                    {
                        MultiLine = readOnlyTextFieldTemplateMetaDataConversionIntermediate.MultiLine,
                        Weighting = readOnlyTextFieldTemplateMetaDataConversionIntermediate.Weighting,
                        Placeholder = readOnlyTextFieldTemplateMetaDataConversionIntermediate.Placeholder
                    };
                    // Same pattern as the image case, but casting to ITextPreset.
                    if (TryGetPresetByPresetId(readOnlyTextFieldTemplateMetaDataConversionIntermediate.PresetId, conversionContext, out var textUnresolvedPreset))
                    {
                        readOnlyTextFieldTemplateMetaData.Preset = textUnresolvedPreset.Entity as ITextPreset;
                        resolvingTask = () => Task.WhenAll(textUnresolvedPreset.ResolveAsync());
                    }
                    else
                    {
                        resolvingTask = () => Task.CompletedTask;
                    }
                    metaData = readOnlyTextFieldTemplateMetaData;
                    break;
                case FormFieldTemplateContentType.ReadOnlyTime:
                    metaData = JsonConvert.DeserializeObject<ReadOnlyTimeFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.Signature:
                    metaData = JsonConvert.DeserializeObject<SignatureFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.Text:
                    metaData = JsonConvert.DeserializeObject<TextFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.Time:
                    metaData = JsonConvert.DeserializeObject<TimeFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.UserList:
                    metaData = JsonConvert.DeserializeObject<UserListFieldTemplateMetaData>(json);
                    break;
                case FormFieldTemplateContentType.TeamList:
                    metaData = JsonConvert.DeserializeObject<TeamListFieldTemplateMetaData>(json);
                    break;
                default:
                    // An unlisted content type produces an UnresolvedMetaData whose MetaData is
                    // null and whose resolver returns null, rather than an exception.
                    metaData = null;
                    break;
            }
            // Guarantees the resolver below never invokes a null delegate.
            resolvingTask = resolvingTask ?? (() => Task.CompletedTask);

            // Returns the same instance already exposed as MetaData instead of building a new one;
            // it only waits until the linked entities have resolved.
            Func<Task<IFormFieldTemplateMetaData>> resolveFunc = async () =>
            {
                await resolvingTask();
                return metaData;
            };

            // MetaData can be read at once, with linked entities possibly unresolved; callers that
            // need them loaded run ResolvingTaskFactory.
            return new UnresolvedMetaData<IFormFieldTemplateMetaData>
            {
                MetaData = metaData,
                ResolvingTaskFactory = resolveFunc
            };
        }

        /// <summary>
        /// Template metadata comes from the server only; like the issue converter, it is never written back.
        /// </summary>
        public string ToJson(IFormFieldTemplateMetaData meta)
        {
            // Every call throws, whatever the content type.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns false with a null out value for a null or empty id, without touching Realm. A
        /// whitespace id such as " " still triggers a lookup.
        /// </summary>
        private bool TryGetPresetByPresetId(string presetId, IConversionContext conversionContext, out IUnresolvedEntity<IPreset> unresolvedPreset)
        {
            if (String.IsNullOrEmpty(presetId))
            {
                unresolvedPreset = null;
                return false;
            }
            unresolvedPreset = _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                var dataPreset = realm.Find<RealmPreset>(presetId);
                if (dataPreset == null)
                {
                    // A preset id with no record is not an error here; the caller just leaves
                    // Preset unset.
                    return null;
                }
                // Converted inside the callback while the realm is open, using the caller's
                // conversion context.
                return _presetEntityConverter.Convert(dataPreset, conversionContext);
            }).GetAwaiter().GetResult();
            return unresolvedPreset != null;
        }
    }
}
