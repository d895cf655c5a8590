/*
 * Turns a stored issue template into a business template entity in two stages. Create copies the
 * scalar fields and tags; DoConversion registers the entity with the factory from the base class,
 * then converts the embedded display template and the subcategory through the injected converters
 * and assigns their entities at once. The deferred step passed to the completion awaits both child
 * resolutions together and only then wires the template to its synchronizer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Business.Contract.Model;
using Business.Contract.Model.Category;
using Business.Contract.Model.Common.Field.Template;
using Business.Contract.Model.Issue;
using Business.Model.Entity.Issue;
using Common.Extension;
using Data.RealmDatabase.Model.Category;
using Data.RealmDatabase.Model.Issue;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Issue
{
    /// <summary>
    /// Converts a stored issue template into an IIssueTemplate, linking its embedded display
    /// template and its subcategory.
    /// </summary>
    class RealmIssueTemplateManagedEntityConverter : AbstractManagedEntityConverter<RealmIssueTemplate, IIssueTemplate>
    {
        #region Fields

        /// <summary>
        /// Converts the embedded display layout; its result is assigned to IssueDisplayTemplate and
        /// awaited before synchronization.
        /// </summary>
        private readonly IEntityConverter<RealmEmbeddedIssueDisplayTemplate, IIssueDisplayTemplate> _issueDisplayTemplateEntityConverter;
        /// <summary>
        /// Converts the linked subcategory; like the layout, its entity is assigned immediately and
        /// its resolution awaited later.
        /// </summary>
        private readonly IEntityConverter<RealmSubcategory, ISubcategory> _subcategoryEntityConverter;

        #endregion

        /// <summary>
        /// The synchronizer comes last in this constructor's parameters and is handed to the base
        /// class.
        /// </summary>
        public RealmIssueTemplateManagedEntityConverter(
                IEntityConverter<RealmEmbeddedIssueDisplayTemplate, IIssueDisplayTemplate> issueDisplayTemplateEntityConverter,
                IEntityConverter<RealmSubcategory, ISubcategory> subcategoryEntityConverter,
                IEntitySynchronizer<IIssueTemplate> entitySynchronizer)
            : base(entitySynchronizer)
        {
            // Both converters are asserted up front, so the conversion path never checks them
            // again.
            issueDisplayTemplateEntityConverter.AssertNotNull(nameof(issueDisplayTemplateEntityConverter));
            subcategoryEntityConverter.AssertNotNull(nameof(subcategoryEntityConverter));

            _issueDisplayTemplateEntityConverter = issueDisplayTemplateEntityConverter;
            _subcategoryEntityConverter = subcategoryEntityConverter;
        }

        protected override IUnresolvedEntity<IIssueTemplate> DoConversion(
                RealmIssueTemplate data,
                IConversionContext conversionContext,
                Func<IIssueTemplate, Func<Func<Task>, IUnresolvedEntity<IIssueTemplate>>> unresolvedEntityFactory)
        {
            // A null template fails here, before any entity is created or registered.
            data.AssertNotNull(nameof(data));

            // Registering the entity before the children are converted means the completion is
            // ready by the time the child conversions run.
            IssueTemplate entity = Create(data);
            var completion = unresolvedEntityFactory(entity);

            // The display template is converted unconditionally, so a template without one reaches
            // the display converter as null.
            IUnresolvedEntity<IIssueDisplayTemplate> unresolvedIssueDisplayTemplate = _issueDisplayTemplateEntityConverter.Convert(data.IssueDisplayTemplate, conversionContext);
            // Assigned from the unresolved result, so the template references its layout before
            // that layout has resolved.
            entity.IssueDisplayTemplate = unresolvedIssueDisplayTemplate.Entity;

            // The subcategory is converted without a null check, so a template with no subcategory
            // passes null to that converter.
            IUnresolvedEntity<ISubcategory> unresolvedSubcategory = _subcategoryEntityConverter.Convert(data.Subcategory, conversionContext);
            entity.Subcategory = unresolvedSubcategory.Entity;

            return completion(
                    async () =>
                    {
                        // Synchronization starts only once both the display layout and the
                        // subcategory have resolved.
                        await Task.WhenAll(
                                unresolvedIssueDisplayTemplate.ResolveAsync(),
                                unresolvedSubcategory.ResolveAsync());

                        // Reached only when both awaits succeed; if either child's resolve task
                        // faults, Task.WhenAll rethrows and this template is never wired to its
                        // synchronizer.
                        entity.SynchronizeThrough(Synchronizer);
                    });
        }

        /// <summary>
        /// Returns the stored Id unchanged; Create gives the entity the same value.
        /// </summary>
        protected override string GetId(RealmIssueTemplate data)
        {
            return data.Id;
        }

        private IssueTemplate Create(RealmIssueTemplate data)
        {
            // Tags are stored as plain strings here, unlike the profile's tag records, so the
            // Select is an identity projection and the strings are copied as they are into a
            // read-only list.
            return new IssueTemplate(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,

                Title = data.Title,

                Code = data.Code,

                IsPublished = data.IsPublished,
                PublishMessage = data.PublishMessage,

                Tags = new List<string>(data.Tags
                        .Select(x => x)).AsReadOnly()
            };
        }
    }
}
