/*
 * Turns a stored page template into an IFormPageTemplate. Create copies the size and page columns,
 * and the image resource is converted through the nested resource converter. The entity is built
 * and wrapped first, and the image entity is attached at once. The returned resolver waits for the
 * image to resolve and only then hands the page template to the synchronizer.
 */
using System.Threading.Tasks;
using EntitySynchronizer.Extensions;
using Business.Contract.Model.Form;
using Business.Contract.Model.Resource;
using Business.Model.Entity.Form;
using Common.Extension;
using Data.RealmDatabase.Model.Resource;
using EntitySynchronizer.Contract.Synchronizer;
using FormPageTemplate = Data.RealmDatabase.Model.Form.RealmFormPageTemplate;

namespace Business.Model.EntityConverter.Form
{
    #region Type Declarations

    /// <summary>
    /// Converts a stored page template, including its image resource, into an IFormPageTemplate.
    /// </summary>
    internal class RealmFormPageTemplateManagedEntityConverter : AbstractManagedEntityConverter<FormPageTemplate,
        IFormPageTemplate>
    {
        #region Instance Fields

        /// <summary>
        /// The only nested converter, used to turn the stored page image into an IResource.
        /// </summary>
        private readonly IEntityConverter<RealmResource, IResource> _resourceEntityConverter;

        #endregion

        #region Instance Constructors

        public RealmFormPageTemplateManagedEntityConverter(IEntitySynchronizer<IFormPageTemplate> synchronizer,
            IEntityConverter<RealmResource, IResource> resourceEntityConverter) : base(synchronizer)
        {
            // A null resource converter fails here rather than on the first conversion.
            resourceEntityConverter.AssertNotNull(nameof(resourceEntityConverter));

            _resourceEntityConverter = resourceEntityConverter;
        }

        #endregion

        #region Implementation

        protected override IUnresolvedEntity<IFormPageTemplate> DoConversion(FormPageTemplate data,
            IConversionContext conversionContext,
            System.Func<IFormPageTemplate, System.Func<System.Func<Task>, IUnresolvedEntity<IFormPageTemplate>>>
                unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            // The entity must exist before the resource is converted so the image can be attached
            // to it.
            var entity = Create(data);
            var resultFactory = unresolvedEntityFactory(entity);

            // The image link is passed to the resource converter as stored, with no missing-link
            // check before it, using the caller's conversion context.
            var unresolvedResource = _resourceEntityConverter.Convert(data.FormPageTemplateImage, conversionContext);
            entity.FormPageTemplateImageResource = unresolvedResource.Entity;

            // The entity is handed to the synchronizer only after the image resource resolves.
            return resultFactory(async () =>
            {
                await unresolvedResource.ResolveAsync();
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        /// <summary>
        /// The stored Id becomes the entity's Id in Create.
        /// </summary>
        protected override string GetId(FormPageTemplate data)
        {
            return data.Id;
        }

        /// <summary>
        /// Page and paper sizes are copied as stored, with no unit conversion.
        /// </summary>
        private Entity.Form.FormPageTemplate Create(FormPageTemplate data)
        {
            return new Entity.Form.FormPageTemplate(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                Height = data.Height,
                Page = data.Page,
                PaperHeight = data.PaperHeight,
                PaperWidth = data.PaperWidth,
                Width = data.Width
            };
        }

        #endregion
    }

    #endregion
}
