/*
 * Builds a process display template entity from its embedded stored form and returns it wrapped as
 * an unresolved entity. The plain values are set first and the entity is handed to the factory.
 * Each header field template that is present is then converted through one shared converter in the
 * same conversion context. The delegate given back to the factory waits for those header
 * conversions to resolve, and only then synchronizes the template.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Process;
using Business.Model.Entity.Process;
using Common.Extension;
using Data.RealmDatabase.Model.Process;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Process
{
    /// <summary>
    /// Converts an embedded process display template; each of its four header field templates is
    /// optional.
    /// </summary>
    internal class RealmProcessDisplayTemplateManagedEntityConverter : AbstractManagedEntityConverter<RealmEmbeddedProcessDisplayTemplate, IProcessDisplayTemplate>
    {
        /// <summary>
        /// One converter serves all four header slots: title, subtitle, label and thumbnail.
        /// </summary>
        private readonly IEntityConverter<RealmEmbeddedProcessHeaderDisplayFieldTemplate, IProcessHeaderDisplayFieldTemplate> _headerFieldTemplateEntityConverter;

        /// <summary>
        /// The synchronizer goes to the base class; the header converter is checked for null before
        /// it is stored.
        /// </summary>
        public RealmProcessDisplayTemplateManagedEntityConverter(IEntitySynchronizer<IProcessDisplayTemplate> entitySynchronizer,
                                                                 IEntityConverter<RealmEmbeddedProcessHeaderDisplayFieldTemplate, IProcessHeaderDisplayFieldTemplate> fieldTemplateEntityConverter) : base(entitySynchronizer)
        {
            fieldTemplateEntityConverter.AssertNotNull(nameof(fieldTemplateEntityConverter));

            _headerFieldTemplateEntityConverter = fieldTemplateEntityConverter;
        }

        /// <summary>
        /// The entity and its header links are filled in at once, but nothing is awaited here; all
        /// waiting happens in the delegate passed to the factory. For example, with only a title
        /// and a thumbnail stored, two conversions run, and the later wait gets two real tasks and
        /// two completed ones.
        /// </summary>
        protected override IUnresolvedEntity<IProcessDisplayTemplate> DoConversion(RealmEmbeddedProcessDisplayTemplate data, IConversionContext conversionContext, System.Func<IProcessDisplayTemplate, System.Func<System.Func<Task>, IUnresolvedEntity<IProcessDisplayTemplate>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);

            // The factory is applied to the entity now; the function it returns is called last,
            // with the resolve delegate.
            System.Func<System.Func<Task>, IUnresolvedEntity<IProcessDisplayTemplate>> unresolvedProcessDisplayTemplateFactory = unresolvedEntityFactory(entity);

            // A header template left null in storage is skipped, so the matching entity property
            // stays unset and its resolver stays null.
            IUnresolvedEntity<IProcessHeaderDisplayFieldTemplate> unresolvedTitleProcessFieldTemplate = null;
            if (data.TitleProcessHeaderFieldTemplate != null)
            {
                // The property gets the converted entity straight away, before that header
                // template has resolved; its ResolveAsync is only awaited inside the delegate
                // below.
                unresolvedTitleProcessFieldTemplate = _headerFieldTemplateEntityConverter.Convert(data.TitleProcessHeaderFieldTemplate, conversionContext);
                entity.TitleHeaderFieldTemplate = unresolvedTitleProcessFieldTemplate.Entity;
            }

            IUnresolvedEntity<IProcessHeaderDisplayFieldTemplate> unresolvedSubtitleProcessFieldTemplate = null;
            if (data.SubtitleProcessHeaderFieldTemplate != null)
            {
                unresolvedSubtitleProcessFieldTemplate = _headerFieldTemplateEntityConverter.Convert(data.SubtitleProcessHeaderFieldTemplate, conversionContext);
                entity.SubtitleHeaderFieldTemplate = unresolvedSubtitleProcessFieldTemplate.Entity;
            }

            IUnresolvedEntity<IProcessHeaderDisplayFieldTemplate> unresolvedLabelProcessFieldTemplate = null;
            if (data.LabelProcessHeaderFieldTemplate != null)
            {
                unresolvedLabelProcessFieldTemplate = _headerFieldTemplateEntityConverter.Convert(data.LabelProcessHeaderFieldTemplate, conversionContext);
                entity.LabelHeaderFieldTemplate = unresolvedLabelProcessFieldTemplate.Entity;
            }

            IUnresolvedEntity<IProcessHeaderDisplayFieldTemplate> unresolvedThumbnailProcessFieldTemplate = null;
            if (data.ThumbnailProcessHeaderFieldTemplate != null)
            {
                unresolvedThumbnailProcessFieldTemplate = _headerFieldTemplateEntityConverter.Convert(data.ThumbnailProcessHeaderFieldTemplate, conversionContext);
                entity.ThumbnailHeaderFieldTemplate = unresolvedThumbnailProcessFieldTemplate.Entity;
            }

            return unresolvedProcessDisplayTemplateFactory(async () =>
            {
                // Turns a skipped header template into a completed task, so Task.WhenAll is never
                // given a null.
                Task TryResolve(IUnresolvedEntity<IProcessHeaderDisplayFieldTemplate> unresolvedEntity)
                {
                    return unresolvedEntity?.ResolveAsync() ?? Task.CompletedTask;
                }

                //wait resolve all unresolved entities
                await Task.WhenAll(TryResolve(unresolvedTitleProcessFieldTemplate),
                                   TryResolve(unresolvedSubtitleProcessFieldTemplate),
                                   TryResolve(unresolvedLabelProcessFieldTemplate),
                                   TryResolve(unresolvedThumbnailProcessFieldTemplate));

                // Runs only after every header template that exists has resolved.
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        /// <summary>
        /// The same stored Id is given to the entity's constructor in Create.
        /// </summary>
        protected override string GetId(RealmEmbeddedProcessDisplayTemplate data)
        {
            return data.Id;
        }

        /// <summary>
        /// Only the template's own values are set here; header field templates are attached by the
        /// conversion step.
        /// </summary>
        private ProcessDisplayTemplate Create(RealmEmbeddedProcessDisplayTemplate data)
        {
            // Icon, CustomPositioning and PlanViewerPreview are copied unchanged from the stored
            // template.
            return new ProcessDisplayTemplate(data.Id)
            {
                Icon = data.Icon,
                CustomPositioning = data.CustomPositioning,
                PlanViewerPreview = data.PlanViewerPreview
            };
        }
    }
}
