/*
 * Turns a stored form template into an IFormTemplate by copying its columns and tags. The entity
 * is built and wrapped, and the resolver only hands it to the synchronizer. No nested converters
 * are involved, so there is nothing to await before synchronization.
 */
using System.Collections.ObjectModel;
using EntitySynchronizer.Extensions;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Model.Entity.Form;
using Common.Extension;
using EntitySynchronizer.Contract.Synchronizer;
using FormTemplate = Data.RealmDatabase.Model.Form.RealmFormTemplate;

namespace Business.Model.EntityConverter.Form
{
    #region Type Declarations

    /// <summary>
    /// Form templates have no linked objects, so resolution has nothing to wait on and completes at
    /// once.
    /// </summary>
    internal class RealmFormTemplateManagedEntityConverter : AbstractManagedEntityConverter<FormTemplate,
        IFormTemplate>
    {
        #region Instance Constructors

        /// <summary>
        /// Needs only the synchronizer, which is handed to the base class, because no linked
        /// records are converted.
        /// </summary>
        public RealmFormTemplateManagedEntityConverter(IEntitySynchronizer<IFormTemplate> formTemplateSynchronizer) :
            base(formTemplateSynchronizer)
        {
        }

        #endregion

        #region Implementation

        /// <summary>
        /// The conversion context is accepted but not used, since no nested conversions run.
        /// </summary>
        protected override IUnresolvedEntity<IFormTemplate> DoConversion(FormTemplate data,
            IConversionContext conversionContext,
            System.Func<IFormTemplate, System.Func<System.Func<Task>, IUnresolvedEntity<IFormTemplate>>>
                unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);
            var resultFactory = unresolvedEntityFactory(entity);

            // Resolving only synchronizes the entity and returns a completed task.
            return resultFactory(() =>
            {
                // Synchronization still happens inside the resolver, not during conversion,
                // matching the deferred flow of the other converters.
                entity.SynchronizeThrough(Synchronizer);
                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Returns the stored Id that Create also uses.
        /// </summary>
        protected override string GetId(FormTemplate data)
        {
            return data.Id;
        }

        /// <summary>
        /// Tags are copied into a new list inside a read-only wrapper, so stored tags ["a","b"]
        /// become a two-item collection. A null stored Tags would make Select throw
        /// ArgumentNullException.
        /// </summary>
        private Entity.Form.FormTemplate Create(FormTemplate data)
        {
            return new Entity.Form.FormTemplate(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                Sort = data.Sort,
                Code = data.Code,
                Description = data.Description,
                Title = data.Title,
                Optional = data.Optional,
                Tags = new ReadOnlyCollection<string>(data.Tags.Select(x => x).ToList())
            };
        }

        #endregion
    }

    #endregion
}
