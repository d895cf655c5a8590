/*
 * Converts a stored Realm process template into a business ProcessTemplate entity and links it to
 * its display template and subcategory. DoConversion copies the plain fields through Create and
 * hands the entity to the base class factory. It then converts the embedded display template and
 * the subcategory with the same conversion context and assigns their references immediately. Both
 * conversions are resolved together inside the callback, and only afterwards is the entity
 * attached to its synchronizer.
 */
using Common.Extension;
using System;
using System.Text;
using System.Threading.Tasks;
using Business.Contract.Model.Process;
using Common.Contract.Converter;
using Data.RealmDatabase.Model.Process;
using EntitySynchronizer.Contract.Synchronizer;
using System.Linq;
using System.Collections.ObjectModel;
using Business.Model.Entity.Process;
using Data.RealmDatabase.Model.Category;
using Business.Contract.Model.Category;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Process
{
    internal class RealmProcessTemplateManagedEntityConverter : AbstractManagedEntityConverter<RealmProcessTemplate, IProcessTemplate>
    {
        private readonly IEntityConverter<RealmEmbeddedProcessDisplayTemplate, IProcessDisplayTemplate> _processDisplayTemplateEntityConverter;
        private readonly IEntityConverter<RealmSubcategory, ISubcategory> _subcategoryEntityConverter;

        public RealmProcessTemplateManagedEntityConverter(
            IEntitySynchronizer<IProcessTemplate> processTemplateSynchronizer,
            IEntityConverter<RealmEmbeddedProcessDisplayTemplate, IProcessDisplayTemplate> processDisplayTemplateEntityConverter,
            IEntityConverter<RealmSubcategory, ISubcategory> subcategoryEntityConverter) : base(processTemplateSynchronizer)
        {
            processDisplayTemplateEntityConverter.AssertNotNull(nameof(processDisplayTemplateEntityConverter));
            subcategoryEntityConverter.AssertNotNull(nameof(subcategoryEntityConverter));

            _processDisplayTemplateEntityConverter = processDisplayTemplateEntityConverter;
            _subcategoryEntityConverter = subcategoryEntityConverter;
        }

        protected override IUnresolvedEntity<IProcessTemplate> DoConversion(RealmProcessTemplate data, IConversionContext conversionContext, Func<IProcessTemplate, Func<Func<Task>, IUnresolvedEntity<IProcessTemplate>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);
            // The entity is handed to the factory before its display template and subcategory are
            // converted.
            var unresolvedEntity = unresolvedEntityFactory(entity);

            // The display template reference is set now, while its ResolveAsync waits for the
            // callback.
            var unresolvedProcessDisplayTemplate = _processDisplayTemplateEntityConverter.Convert(data.ProcessDisplayTemplate, conversionContext);
            entity.ProcessDisplayTemplate = unresolvedProcessDisplayTemplate.Entity;

            var unresolvedSubcategory = _subcategoryEntityConverter.Convert(data.Subcategory, conversionContext);
            entity.Subcategory = unresolvedSubcategory.Entity;

            return unresolvedEntity(async () =>
            {
                // Synchronization waits for both the display template and the subcategory. A fault
                // in either stops SynchronizeThrough from running.
                await Task.WhenAll(
                    unresolvedProcessDisplayTemplate.ResolveAsync(),
                    unresolvedSubcategory.ResolveAsync()
                );

                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmProcessTemplate data)
        {
            return data.Id;
        }

        private ProcessTemplate Create(RealmProcessTemplate data)
        {
            // Unlike the location and profile converters, the stored tags here are plain strings.
            // Select(x => x) and ToList only copy them into a new list behind the read-only
            // wrapper.
            return new ProcessTemplate(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,

                Code = data.Code,
                Title = data.Title,
                Tags = new ReadOnlyCollection<string>(data.Tags.Select(x => x).ToList())
            };
        }
    }
}
