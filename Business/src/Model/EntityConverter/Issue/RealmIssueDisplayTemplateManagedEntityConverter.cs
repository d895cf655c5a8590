/*
 * Turns an embedded Realm issue display template into an IssueDisplayTemplate entity. It copies
 * the scalar values, then converts each of the four optional header slots (title, subtitle, label,
 * thumbnail) with one injected header converter and attaches each child entity at once. The
 * returned unresolved entity carries a resolution step. That step waits for all present child
 * conversions to resolve and then synchronizes the parent through the base class's Synchronizer.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Business.Contract.Model;
using Business.Contract.Model.Issue;
using Business.Model.Entity.Issue;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Issue
{
    class RealmIssueDisplayTemplateManagedEntityConverter : AbstractManagedEntityConverter<RealmEmbeddedIssueDisplayTemplate, IIssueDisplayTemplate>
    {
        #region Fields

        /// <summary>
        /// Used for all four header slots, so every slot goes through the same header conversion
        /// rules.
        /// </summary>
        private readonly IEntityConverter<RealmEmbeddedIssueHeaderDisplayFieldTemplate, IIssueHeaderDisplayFieldTemplate> _headerFieldTemplateEntityConverter;

        #endregion

        public RealmIssueDisplayTemplateManagedEntityConverter(
                IEntitySynchronizer<IIssueDisplayTemplate> entitySynchronizer,
                IEntityConverter<RealmEmbeddedIssueHeaderDisplayFieldTemplate, IIssueHeaderDisplayFieldTemplate> fieldTemplateEntityConverter)
            : base(entitySynchronizer)
        {
            fieldTemplateEntityConverter.AssertNotNull(nameof(fieldTemplateEntityConverter));

            _headerFieldTemplateEntityConverter = fieldTemplateEntityConverter;
        }

        /// <summary>
        /// The factory works in two stages: it is called with the built entity, and the function it
        /// returns wraps the resolution delegate into the unresolved entity given back to the
        /// caller.
        /// </summary>
        protected override IUnresolvedEntity<IIssueDisplayTemplate> DoConversion(
                RealmEmbeddedIssueDisplayTemplate data,
                IConversionContext conversionContext,
                Func<IIssueDisplayTemplate, Func<Func<Task>, IUnresolvedEntity<IIssueDisplayTemplate>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            IssueDisplayTemplate entity = Create(data);
            var completion = unresolvedEntityFactory(entity);

            // Each slot's variable stays null when the Realm slot is empty, and the resolution
            // step then substitutes a completed task for it.
            IUnresolvedEntity<IIssueHeaderDisplayFieldTemplate> unresolvedTitleIssueFieldTemplate = null;
            if (data.TitleIssueHeaderFieldTemplate != null)
            {
                unresolvedTitleIssueFieldTemplate = _headerFieldTemplateEntityConverter.Convert(data.TitleIssueHeaderFieldTemplate, conversionContext);
                // The child entity is assigned before it is resolved; resolving it happens only
                // inside the delegate below.
                entity.TitleHeaderFieldTemplate = unresolvedTitleIssueFieldTemplate.Entity;
            }

            IUnresolvedEntity<IIssueHeaderDisplayFieldTemplate> unresolvedSubtitleIssueFieldTemplate = null;
            if (data.SubtitleIssueHeaderFieldTemplate != null)
            {
                unresolvedSubtitleIssueFieldTemplate = _headerFieldTemplateEntityConverter.Convert(data.SubtitleIssueHeaderFieldTemplate, conversionContext);
                entity.SubtitleHeaderFieldTemplate = unresolvedSubtitleIssueFieldTemplate.Entity;
            }

            IUnresolvedEntity<IIssueHeaderDisplayFieldTemplate> unresolvedLabelIssueFieldTemplate = null;
            if (data.LabelIssueHeaderFieldTemplate != null)
            {
                unresolvedLabelIssueFieldTemplate = _headerFieldTemplateEntityConverter.Convert(data.LabelIssueHeaderFieldTemplate, conversionContext);
                entity.LabelHeaderFieldTemplate = unresolvedLabelIssueFieldTemplate.Entity;
            }

            IUnresolvedEntity<IIssueHeaderDisplayFieldTemplate> unresolvedThumbnailIssueFieldTemplate = null;
            if (data.ThumbnailIssueHeaderFieldTemplate != null)
            {
                unresolvedThumbnailIssueFieldTemplate = _headerFieldTemplateEntityConverter.Convert(data.ThumbnailIssueHeaderFieldTemplate, conversionContext);
                entity.ThumbnailHeaderFieldTemplate = unresolvedThumbnailIssueFieldTemplate.Entity;
            }

            // The lambda is handed to completion rather than run here, so no child resolution or
            // synchronization happens during this call.
            return completion(
                    async () =>
                    {
                        // All present children resolve concurrently. With only title and thumbnail
                        // set, this waits on two real tasks and two completed ones.
                        await Task.WhenAll(
                                unresolvedTitleIssueFieldTemplate?.ResolveAsync() ?? Task.CompletedTask,
                                unresolvedSubtitleIssueFieldTemplate?.ResolveAsync() ?? Task.CompletedTask,
                                unresolvedLabelIssueFieldTemplate?.ResolveAsync() ?? Task.CompletedTask,
                                unresolvedThumbnailIssueFieldTemplate?.ResolveAsync() ?? Task.CompletedTask);

                        // Runs only after every child resolved; if any child's resolution throws,
                        // the await rethrows and the parent is not synchronized.
                        entity.SynchronizeThrough(Synchronizer);
                    });
        }

        /// <summary>
        /// The embedded object's own Id identifies the converted entity.
        /// </summary>
        protected override string GetId(RealmEmbeddedIssueDisplayTemplate data)
        {
            return data.Id;
        }

        /// <summary>
        /// Only the scalar values are copied here; the header slots are filled afterwards by
        /// DoConversion.
        /// </summary>
        private IssueDisplayTemplate Create(RealmEmbeddedIssueDisplayTemplate data)
        {
            return new IssueDisplayTemplate(data.Id)
            {
                Icon = data.Icon,
                CustomPositioning = data.CustomPositioning,
                PlanViewerPreview = data.PlanViewerPreview
            };
        }
    }
}
