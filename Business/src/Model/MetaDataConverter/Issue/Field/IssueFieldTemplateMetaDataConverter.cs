/*
 * Turns the JSON metadata of an issue field template into a typed metadata object chosen by the
 * template's ContentType, paired with a task factory that finishes resolving any referenced
 * entities. Most content types deserialize straight into their metadata class. Checkbox, Link,
 * List, ReadOnlyImage and ReadOnlyText go through intermediate types whose values are mapped or
 * whose ids are looked up. Preset and parent-template lookups run on the project's Realm thread,
 * block until done, and reuse entity converters under one conversion context. The returned factory
 * awaits the collected ResolveAsync calls before yielding the metadata.
 */
using Business.Contract.Exceptions.ModelConversion;
using Business.Contract.Manager;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Preset;
using Business.Context.Project;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Business.Model.EntityConverter.Issue.Field;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Preset;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using static Business.Contract.Model.Common.Field.Template.MetaData.LinkFormat;

namespace Business.Model.MetaDataConverter.Issue.Field
{
    internal class IssueFieldTemplateMetaDataConverter : IMetaDataConverter<IIssueFieldTemplate,
        IIssueFieldTemplateMetaData>
    {
        /// <summary>
        /// Used with the project context provider to reach the current project's Realm service for
        /// preset and parent lookups.
        /// </summary>
        private readonly  IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IEntityConverter<RealmPreset, IPreset> _presetEntityConverter;
        /// <summary>
        /// Maps the link format string from the JSON to the LinkFormat enum.
        /// </summary>
        private readonly  IEnumConverter<Contract.Model.Common.Field.Template.MetaData.LinkFormat> _linkFormatEnumConverter;

        /// <summary>
        /// Set through this property rather than the constructor; it must be assigned before a List
        /// template with a parent id is converted, since only that path uses it.
        /// </summary>
        public IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> IssueFieldTemplateEntityConverter { get; set; }

        /// <summary>
        /// All four dependencies are required here; the parent template converter arrives later
        /// through its property.
        /// </summary>
        public IssueFieldTemplateMetaDataConverter(
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IEntityConverter<RealmPreset, IPreset> presetEntityConverter,
            IEnumConverter<Contract.Model.Common.Field.Template.MetaData.LinkFormat> linkFormatEnumConverter)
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

        public IUnresolvedMetaData<IIssueFieldTemplateMetaData> FromJson(
            string json,
            IIssueFieldTemplate entity,
            IConversionContext conversionContext = null)
        {
            // Without a caller context a fresh one is made, so preset and parent conversions in
            // this call share one cache; a caller-supplied context extends that sharing across
            // calls until it is disposed.
            conversionContext = conversionContext ?? ConversionContext.CreateNew();
            IIssueFieldTemplateMetaData metaData = null;
            // Stays null for content types with nothing to resolve and is replaced by a completed
            // task after the switch.
            Func<Task> resolvingTask = null;

            // An unrecognised ContentType falls to default and yields null metadata whose resolve
            // task still completes.
            switch (entity.ContentType)
            {
                case IssueFieldTemplateContentType.Checkbox:
                    // Only options and weighting are copied from the intermediate into the
                    // metadata.
                    var checkBoxConversionIntermediate = JsonConvert.DeserializeObject<CheckboxFieldTemplateMetaDataConversionIntermediate>(json);
                    metaData = new CheckboxFieldTemplateMetaData()
                    {
                        Options = checkBoxConversionIntermediate.Options,
                        Weighting = checkBoxConversionIntermediate.Weighting
                    };
                    break;
                case IssueFieldTemplateContentType.Date:
                    // Content types without references deserialize directly into their metadata
                    // class and add no resolve step.
                    metaData = JsonConvert.DeserializeObject<DateFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.DateTime:
                    metaData = JsonConvert.DeserializeObject<DateTimeFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.Decimal:
                    metaData = JsonConvert.DeserializeObject<DecimalFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.Image:
                    metaData = JsonConvert.DeserializeObject<ImageFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.Integer:
                    metaData = JsonConvert.DeserializeObject<IntegerFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.Link:
                    var linkIntermediate = JsonConvert.DeserializeObject<LinkFieldTemplateMetaDataConversionIntermediate>(json);
                    // A null Format from the JSON is passed to the enum converter as an empty
                    // string rather than null.
                    metaData = new LinkFieldTemplateMetaData()
                    {
                        HasDocuments = linkIntermediate.HasDocuments,
                        HasItems = linkIntermediate.HasItems,
                        Weighting = linkIntermediate.Weighting,
                        LinkFormat = _linkFormatEnumConverter.FromString(linkIntermediate.Format ?? "")
                    };
                    break;
                case IssueFieldTemplateContentType.List:
                    // The intermediate carries the preset and parent ids as strings, which are
                    // turned into entities below; the other three values are copied as they are.
                    var listIntermediate = JsonConvert.DeserializeObject<ListFieldTemplateMetaDataConversionIntermediate>(json);
                    var result = new ListFieldTemplateMetaData()
                    {
                        MultiLine = listIntermediate.MultiLine,
                        SourceType = listIntermediate.SourceType,
                        Weighting = listIntermediate.Weighting
                    };

                    // Declared outside the Realm lambda so the lambda can assign it and the
                    // resolve closure below can read it after the blocking Wait.
                    IUnresolvedEntity<IIssueFieldTemplate> unresolvedIssueFieldTemplate = null;
                    // A preset id that is empty or matches no row leaves Preset unset, and a
                    // preset of another kind also leaves it null through the as cast.
                    if (TryGetPresetByPresetId(listIntermediate.PresetId, conversionContext, out var unresolvedPreset))
                    {
                        result.Preset = unresolvedPreset.Entity as IListPreset;
                    }
                    if(!string.IsNullOrWhiteSpace(listIntermediate.ParentIssueFieldTemplateId))
                    {
                        // The parent row is found and converted on the Realm thread while Wait
                        // blocks this thread, so ParentIssueFieldTemplate is set before the
                        // metadata is returned; a fault on that thread surfaces here wrapped in an
                        // AggregateException.
                        _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                        {
                            var parentIssueFieldTemplate = realm.Find<RealmIssueFieldTemplate>(listIntermediate.ParentIssueFieldTemplateId);
                            unresolvedIssueFieldTemplate = IssueFieldTemplateEntityConverter.Convert(parentIssueFieldTemplate, conversionContext);
                            result.ParentIssueFieldTemplate = unresolvedIssueFieldTemplate.Entity;
                        }).Wait();
                        // Checks that the conversion produced an entry; an empty or
                        // whitespace-only parent id skips this whole block and leaves the parent
                        // null.
                        unresolvedIssueFieldTemplate.AssertNotNull(nameof(unresolvedIssueFieldTemplate));
                    }

                    metaData = result;
                    // Example: with both a preset and a parent, the resolve task waits for both
                    // ResolveAsync calls; with neither, both slots are completed tasks and it
                    // finishes at once.
                    resolvingTask = () => Task.WhenAll(unresolvedIssueFieldTemplate != null ? unresolvedIssueFieldTemplate.ResolveAsync() : Task.CompletedTask,
                                                       unresolvedPreset != null ? unresolvedPreset.ResolveAsync() : Task.CompletedTask);
                    break;

                case IssueFieldTemplateContentType.PassFailNa:
                    metaData = JsonConvert.DeserializeObject<PassFailNaFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.ReadOnlyDate:
                    metaData = JsonConvert.DeserializeObject<ReadOnlyDateFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.ReadOnlyDateTime:
                    metaData = JsonConvert.DeserializeObject<ReadOnlyDateTimeFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.ReadOnlyDecimal:
                    metaData = JsonConvert.DeserializeObject<ReadOnlyDecimalFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.ReadOnlyImage:
                    // Only weighting is copied from the intermediate; its preset id is looked up
                    // separately below.
                    var readOnlyImageIntermediate = JsonConvert.DeserializeObject<ReadOnlyImageFieldTemplateMetaDataConversionIntermediate>(json);
                    var readonlyImageMetaData = new ReadOnlyImageFieldTemplateMetaData()
                    {
                        Weighting = readOnlyImageIntermediate.Weighting
                    };
                    // Only a found preset adds a resolve step; otherwise the resolve task is an
                    // already completed one.
                    if (TryGetPresetByPresetId(readOnlyImageIntermediate.PresetId, conversionContext, out var unresolvedImagePreset))
                    {
                        readonlyImageMetaData.Preset = unresolvedImagePreset.Entity as IImagePreset;
                        resolvingTask = () => Task.WhenAll(unresolvedImagePreset.ResolveAsync());
                    }
                    else
                    {
                        resolvingTask = () => Task.CompletedTask;
                    }
                    metaData = readonlyImageMetaData;
                    break;
                case IssueFieldTemplateContentType.ReadOnlyInteger:
                    metaData = JsonConvert.DeserializeObject<ReadOnlyIntegerFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.ReadOnlyText:
                    { 
                    // Same preset handling as ReadOnlyImage, with the found preset cast to
                    // ITextPreset.
                    var readOnlyTextIntermediate = JsonConvert.DeserializeObject<ReadOnlyTextFieldTemplateMetaDataConversionIntermediate>(json);
                    var readOnlyTextMetaData = new ReadOnlyTextFieldTemplateMetaData()
                    {
                        MultiLine = readOnlyTextIntermediate.MultiLine,
                        Weighting = readOnlyTextIntermediate.Weighting
                    };
                    if (TryGetPresetByPresetId(readOnlyTextIntermediate.PresetId, conversionContext, out var unresolvedTextPreset))
                    {
                        readOnlyTextMetaData.Preset = unresolvedTextPreset.Entity as ITextPreset;
                        resolvingTask = () => Task.WhenAll(unresolvedTextPreset.ResolveAsync());
                    }
                    else
                    {
                        resolvingTask = () => Task.CompletedTask;
                    }
                    metaData = readOnlyTextMetaData;
                    break;
                }
                case IssueFieldTemplateContentType.ReadOnlyTime:
                    metaData = JsonConvert.DeserializeObject<ReadOnlyTimeFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.Signature:
                    metaData = JsonConvert.DeserializeObject<SignatureFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.Text:
                    metaData = JsonConvert.DeserializeObject<TextFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.Time:
                    metaData = JsonConvert.DeserializeObject<TimeFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.UserList:
                    metaData = JsonConvert.DeserializeObject<UserListFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.TeamList:
                    metaData = JsonConvert.DeserializeObject<TeamListFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.CreatedByUser:
                    metaData = JsonConvert.DeserializeObject<CreatedByFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.CreatedByTeam:
                    metaData = JsonConvert.DeserializeObject<CreatedByTeamFieldTemplateMetaData>(json);
                    break;
                case IssueFieldTemplateContentType.CreatedDate:
                    metaData = JsonConvert.DeserializeObject<CreatedDateFieldTemplateMetaData>(json);
                    break;
                default:
                    metaData = null;
                    break;
            }

            // Cases that set no resolve step fall back to a completed task, so the factory below
            // can always await it.
            resolvingTask = resolvingTask ?? (() => Task.CompletedTask);
            // Each call of this factory invokes resolvingTask again and then returns the same
            // metaData instance.
            Func<Task<IIssueFieldTemplateMetaData>> taskFactory = async () =>
            {
                await resolvingTask();
                return metaData;
            };
            // MetaData already holds the Preset and ParentIssueFieldTemplate references; the
            // factory is what completes their resolution.
            return new UnresolvedMetaData<IIssueFieldTemplateMetaData>()
            {
                MetaData = metaData,
                ResolvingTaskFactory = taskFactory,
            };
        }

        /// <summary>
        /// Serialization is not implemented; any call throws NotSupportedException.
        /// </summary>
        public string ToJson(IIssueFieldTemplateMetaData meta)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns false with a null out value for an empty id or an id with no Realm row.
        /// Otherwise it converts the row through the preset converter under the caller's context,
        /// which returns the cached entry if that preset was already converted there.
        /// GetAwaiter().GetResult() blocks until the Realm-thread work finishes and rethrows its
        /// exception without an AggregateException wrapper.
        /// </summary>
        private bool TryGetPresetByPresetId(string presetId, IConversionContext conversionContext, out IUnresolvedEntity<IPreset> unresolvedPreset)
        {
            if(string.IsNullOrEmpty(presetId))
            {
                unresolvedPreset = null;
                return false;
            }
            unresolvedPreset = _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                var dataPreset = realm.Find<RealmPreset>(presetId);
                if(dataPreset == null)
                {
                    return null;
                }
                return _presetEntityConverter.Convert(dataPreset, conversionContext);
            }).GetAwaiter().GetResult();
            return unresolvedPreset != null;
        }
    }
}
