/*
 * Converts a stored Realm preset into one of the business preset entities, choosing the concrete
 * class from the stored type string. Create maps the type through the injected enum converter to
 * an image, list, text or spreadsheet preset and copies the shared fields. DoConversion then fills
 * the typed value. Text is copied directly, resource presets get a converted resource reference,
 * and list presets get a dictionary that is filled from JSON only during resolution. Resolution
 * awaits that value-specific work and then attaches the entity to its synchronizer.
 */
using Business.Contract.Model.Preset;
using Business.Contract.Model.Process;
using Business.Contract.Model.Resource;
using Business.Model.Entity.Preset;
using Business.Model.Entity.Process;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Preset;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Resource;
using EntitySynchronizer.Contract.Synchronizer;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.JsonConverter;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Preset
{
    internal class RealmPresetManagedEntityConverter : AbstractManagedEntityConverter<RealmPreset, IPreset>
    {
        private IEnumConverter<PresetContentType> _presetContentTypeConverter;
        private readonly IEntityConverter<RealmResource, IResource> _resourceEntityConverter;
        /// <summary>
        /// Built once per converter instance and reused by every list preset decoded through it.
        /// </summary>
        private readonly global::Newtonsoft.Json.JsonConverter _decoratedJsonToReadOnlyDictionaryConverter = new JsonArrayToEnumerableConverterDecorator<string>(new JsonToReadOnlyDictionaryConverter());

        public RealmPresetManagedEntityConverter(
            IEntitySynchronizer<IPreset> presetSynchronizer,
            IEnumConverter<PresetContentType> presetContentTypeConverter,
            IEntityConverter<RealmResource, IResource> resourceEntityConverter) : base(presetSynchronizer)
        {
            presetContentTypeConverter.AssertNotNull(nameof(presetContentTypeConverter));
            resourceEntityConverter.AssertNotNull(nameof(resourceEntityConverter));

            _presetContentTypeConverter = presetContentTypeConverter;
            _resourceEntityConverter = resourceEntityConverter;
        }

        protected override IUnresolvedEntity<IPreset> DoConversion(RealmPreset data, IConversionContext conversionContext, Func<IPreset, Func<Func<Task>, IUnresolvedEntity<IPreset>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);
            var unresolvedEntity = unresolvedEntityFactory(entity);

            // Each branch below sets this to the work that must finish before synchronization. A
            // text value needs no further work, so its branch supplies an already completed task.
            Func<Task> resolvingTask = null;

            if (entity is TextValuePreset textValuePreset)
            {
                textValuePreset.Value = data.Value;
                resolvingTask = () => Task.CompletedTask;
            }
            else if (entity is BaseValuePreset<IResource> resourceValuePreset)
            {
                // The resource reference is assigned immediately, and only its ResolveAsync is
                // deferred to the resolution callback.
                var unresolvedResource = _resourceEntityConverter.Convert(data.PresetResource, conversionContext);
                resourceValuePreset.Value = unresolvedResource.Entity;

                resolvingTask = () => unresolvedResource.ResolveAsync();
            }
            else if (entity is ListValuePreset listValuePreset)
            {
                // The list value is exposed at once as a read-only view over an empty dictionary.
                // The same dictionary is filled in place later, so anything already holding Value
                // sees the entries after resolution.
                var dict = new Dictionary<string, object>();
                listValuePreset.Value = new ReadOnlyDictionary<string, object>(dict);

                // The raw JSON is copied into a local so that the pool-thread work below reads a
                // plain string rather than the Realm object.
                var rawValue = data.Value;

                resolvingTask = () => Task.Run(() =>
                {
                    // Clearing first means running the resolver again replaces the entries instead
                    // of making Add fail on keys that are already present.
                    dict.Clear();

                    foreach (var decodedItem in JsonConvert.DeserializeObject<ReadOnlyDictionary<string, object>>(rawValue, _decoratedJsonToReadOnlyDictionaryConverter))
                    {
                        dict.Add(decodedItem.Key, decodedItem.Value);
                    }
                });
            }

            return unresolvedEntity(async () =>
            {
                await Task.WhenAll(
                    resolvingTask()
                );

                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmPreset data)
        {
            return data.Id;
        }

        private BasePreset Create(RealmPreset data)
        {
            BasePreset basePreset;

            // A type string that maps to none of the four handled values reaches the default
            // branch and throws, so no preset is built for it.
            var type = _presetContentTypeConverter.FromString(data.Type);
            switch (type)
            {
                case PresetContentType.Image:
                    basePreset = new ImageValuePreset(data.Id);
                    break;
                case PresetContentType.List:
                    basePreset = new ListValuePreset(data.Id);
                    break;
                case PresetContentType.Text:
                    basePreset = new TextValuePreset(data.Id);
                    break;
                case PresetContentType.Spreadsheet:
                    basePreset = new SpreadsheetValuePreset(data.Id);
                    break;
                default:
                    throw new Exception($"Cannot convert preset of type {data.Type}");
            }

            basePreset.CreatedDate = data.CreatedDate;
            basePreset.ReceivedDate = data.ReceivedDate;
            // RawValue keeps the unparsed stored value for every preset kind, alongside any typed
            // Value that DoConversion sets.
            basePreset.RawValue = data.Value;

            return basePreset;
        }
    }
}
