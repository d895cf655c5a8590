/*
 * Maps domain entities and Realm database objects to extended resource descriptions, which come
 * from the resource description provider. Each interface has a pair of overloads: the short one
 * fills in the business context manager's current user and project, and the long one switches on
 * the runtime type. Most Realm cases follow a link to a RealmResource record and hand it to the
 * private helper. That helper turns the stored type string and MIME type into enums, and wraps
 * document-type results so they carry the referenced entity's id.
 */
using Business.Contract.Manager;
using Business.Contract.Model;
using Business.Contract.Model.Document;
using Business.Contract.Service.Resource;
using Business.Resource;
using Common.Contract;
using Common.Contract.Converter;
using Common.EnumConverter;
using Common.Extension;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Preset;
using Realms;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Resource;

namespace Business.Resource
{
    /// <summary>
    /// The IEntity and IRealmObject overloads are chosen by the argument's compile-time type, so a
    /// caller holding only an object reference cannot reach either pair.
    /// </summary>
    internal class EntityResourceIdentifier : IEntityResourceIdentifier, IRealmEntityResourceIdentifier
    {
        #region Constructor

        public EntityResourceIdentifier(
            IBusinessContextManager businessContextManager,
            IResourceDescriptionProvider resourceDescriptionProvider,
            IEnumConverter<ResourceType> resourceTypeEnumConverter)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            resourceDescriptionProvider.AssertNotNull(nameof(resourceDescriptionProvider));
            resourceTypeEnumConverter.AssertNotNull(nameof(resourceTypeEnumConverter));

            _businessContextManager = businessContextManager;
            _resourceDescriptionProvider = resourceDescriptionProvider;
            _resourceTypeEnumConverter = resourceTypeEnumConverter;
        }

        #endregion

        #region Nested

        /// <summary>
        /// Forwards every member to the wrapped description except ResourceId, which it replaces
        /// with the id given to the constructor.
        /// </summary>
        private class IdOverrideExtendedResourceDescriptionDecorator : IExtendedResourceDescription
        {
            private readonly IExtendedResourceDescription _extendedResourceDescription;

            public IdOverrideExtendedResourceDescriptionDecorator(IExtendedResourceDescription extendedResourceDescription, string resourceId)
            {
                // Only the wrapped description is checked. A null resourceId is stored as is, so a
                // document resource without a ReferenceEntityId ends up with a null ResourceId.
                extendedResourceDescription.AssertNotNull(nameof(extendedResourceDescription));
                _extendedResourceDescription = extendedResourceDescription;
                ResourceId = resourceId;
            }

            public bool IsPresetResource => _extendedResourceDescription.IsPresetResource;
            public Contract.Model.Project.IProject Project => _extendedResourceDescription.Project;
            public Contract.Model.User.IUser User => _extendedResourceDescription.User;
            public string ResourceId { get; }
            public ResourceType ResourceType => _extendedResourceDescription.ResourceType;
            public FileFormatType ResourceFormatType => _extendedResourceDescription.ResourceFormatType;
        }

        #endregion

        #region private

        private readonly IBusinessContextManager _businessContextManager;
        private readonly IResourceDescriptionProvider _resourceDescriptionProvider;
        private readonly IEnumConverter<ResourceType> _resourceTypeEnumConverter;

        /// <summary>
        /// This is the common path for Realm objects linked to a resource record. The user and
        /// project are passed through unchanged to the provider.
        /// </summary>
        private IExtendedResourceDescription GetResourceDescription(RealmResource realmResource,
            Contract.Model.User.IUser user, Contract.Model.Project.IProject project)
        {
            // Entities whose resource link is not set, such as a drawing without an image, yield
            // null rather than throwing.
            if (realmResource == null)
            {
                return null;
            }

            var resourceType = _resourceTypeEnumConverter.FromString(realmResource.ResourceType);
            // The provider is first called with the resource record's own id. For example, a
            // record with type Document, Id "r1" and ReferenceEntityId "d1" is built with "r1",
            // and the decorator then reports ResourceId "d1". All other values still come from the
            // "r1" description.
            var extendedResourceDescription = _resourceDescriptionProvider.GetResourceDescription(resourceType,
                realmResource.Id,
                FileFormatTypeConverter.FromMimeType(realmResource.MimeType), user, project);

            // For documents and linked documents, the resource id is replaced by the referenced
            // entity's id. This way the file is found under the id of the document that owns it,
            // not the resource record's own id.
            return (resourceType == ResourceType.Document || resourceType == ResourceType.LinkedDocument)
                ? new IdOverrideExtendedResourceDescriptionDecorator(extendedResourceDescription, realmResource.ReferenceEntityId)
                : extendedResourceDescription;
        }

        #endregion

        #region IEntityResourceIdentifier

        public IExtendedResourceDescription GetResourceDescription(IEntity entity)
        {
            // The current user and project are read from the manager on each call, so the result
            // follows whatever user and project it holds at that moment.
            return GetResourceDescription(entity, _businessContextManager.CurrentUser, _businessContextManager.CurrentProject);
        }

        /// <summary>
        /// Returns null for any entity type not handled below. ILinkedDocument is tested before
        /// IDocument, so a type implementing both is described as a linked document.
        /// </summary>
        public IExtendedResourceDescription GetResourceDescription(IEntity entity, Contract.Model.User.IUser user, Contract.Model.Project.IProject project)
        {
            switch (entity)
            {
                case ILinkedDocument linkedDocument:
                {
                    var id = linkedDocument.Id;
                    // Linked documents and documents take their format from the entity's own
                    // FileFormat, not from a MIME type. Their id is used directly, so no decorator
                    // is needed.
                    return _resourceDescriptionProvider.GetResourceDescription(ResourceType.LinkedDocument, id, linkedDocument.FileFormat, user, project);
                }

                case IDocument document:
                {
                    var id = document.Id;
                    return _resourceDescriptionProvider.GetResourceDescription(ResourceType.Document, id, document.FileFormat, user, project);
                }

                case Contract.Model.User.IUser userEntity:
                {
                    var id = userEntity.Id;
                    // The avatar is keyed by the entity's own id. The user parameter only sets the
                    // context the description is built for, not which avatar is meant.
                    return _resourceDescriptionProvider.GetResourceDescription(ResourceType.UserAvatar, id,
                        FileFormatType.Jpg, user, project);

                }
            }

            // A null entity also ends up here, because type patterns never match null.
            return null;
        }

        #endregion

        #region IRealmEntityResourceIdentifier

        public IExtendedResourceDescription GetResourceDescription(IRealmObject entity)
        {
            // Same current-context lookup as the IEntity overload, but it dispatches on Realm
            // types.
            return GetResourceDescription(entity, _businessContextManager.CurrentUser, _businessContextManager.CurrentProject);
        }

        /// <summary>
        /// Resolves the attached resource record for each Realm type. Returns null for unknown
        /// types or missing resources.
        /// </summary>
        public IExtendedResourceDescription GetResourceDescription(IRealmObject entity, Contract.Model.User.IUser user, Contract.Model.Project.IProject project)
        {
            // A null Realm object matches no case and returns null.
            switch (entity)
            {
                // Order matters for the cases below. A Realm type that derives from a later case's
                // type must come before it, or the earlier case takes it.
                case RealmDrawing realmDrawing:
                {
                    // A drawing with no image reaches the helper with null and yields null.
                    return GetResourceDescription(realmDrawing.DrawingImage, user, project);
                }

                // Persisted documents store a file extension, not a MIME type, and use their own
                // id rather than a separate resource record.
                case RealmPersistedDocument realmPersistedDocument:
                {
                    var fileFormatType = FileFormatTypeConverter.FromExtension(realmPersistedDocument.FileFormatType);
                    var id = realmPersistedDocument.Id;
                    // Unlike RealmDocument below, no decorator is applied, so the persisted
                    // document's own id stays the resource id.
                    return _resourceDescriptionProvider.GetResourceDescription(ResourceType.Document, id, fileFormatType, user, project);
                }

                case RealmDocument realmDocument:
                {
                    // If the linked resource's type is Document or LinkedDocument, the helper
                    // swaps in the resource's ReferenceEntityId as the resource id.
                    return GetResourceDescription(realmDocument.DocumentResource, user, project);
                }

                case RealmLocalLinkedDocument realmLocalLinkedDocument:
                {
                    // This goes through the same helper as RealmDocument, so the id override
                    // depends on the linked resource's stored type, not on this object's class.
                    return GetResourceDescription(realmLocalLinkedDocument.DocumentResource, user, project);
                }

                case RealmFormPageTemplate realmFormPageTemplate:
                {
                    return GetResourceDescription(realmFormPageTemplate.FormPageTemplateImage, user, project);
                }

                case RealmFormFieldHistory realmFormFieldHistory:
                {
                    return GetResourceDescription(realmFormFieldHistory.FieldHistoryImage, user, project);
                }

                case RealmIssueFieldHistory realmIssueFieldHistory:
                {
                    return GetResourceDescription(realmIssueFieldHistory.FieldHistoryImage, user, project);
                }

                case RealmPreset realmPreset:
                {
                    // Preset resources are described through their linked resource record like the
                    // other cases. IsPresetResource comes from the provider, not from this code.
                    return GetResourceDescription(realmPreset.PresetResource, user, project);
                }

                case RealmResource realmResource:
                {
                    // The argument's static type is RealmResource, so this calls the private
                    // helper overload rather than recursing into this switch.
                    return GetResourceDescription(realmResource, user, project);
                }

                // User images are always described as JPEG, keyed by the user's id.
                case Data.RealmDatabase.Model.User.RealmUser realmUser:
                {
                    return _resourceDescriptionProvider.GetResourceDescription(ResourceType.UserAvatar, realmUser.Id, FileFormatType.Jpg, user, project);
                }
            }

            // Reached for any Realm type not listed above, for example a plain Realm object with
            // no attached resource.
            return null;
        }

        #endregion
    }
}
