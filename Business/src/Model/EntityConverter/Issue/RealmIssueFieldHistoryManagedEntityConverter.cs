/*
 * Converts a stored issue field-history record into one of three history entity kinds, chosen by
 * the content type of the field template it belongs to. DoConversion first converts the template
 * and lets Create pick an image, pass/fail/NA or string history from that template's ContentType.
 * It then links the creator user and team, fills the typed value, and parses the JSON metadata
 * with the metadata converter. The returned entity's callback awaits the template, the creators
 * and, for a stored image, the image together, then binds the entity to the synchronizer. Create
 * throws for an Unknown content type, which stops the whole conversion.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Common;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Preset;
using Business.Contract.Model.Resource;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Issue.Field;
using Business.Model.EntityConverter.Issue.Field.MetaData;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using RealmResource = Data.RealmDatabase.Model.Resource.RealmResource;

namespace Business.Model.EntityConverter.Issue
{
    internal class RealmIssueFieldHistoryManagedEntityConverter : AbstractManagedEntityConverter<RealmIssueFieldHistory, IIssueFieldHistory>
    {
        private readonly IIssueFieldHistoryMetaDataConverter _metaDataConverter;
        private readonly IEntityConverter<Data.RealmDatabase.Model.Issue.RealmIssueFieldTemplate, IIssueFieldTemplate> _issueFieldTemplateEntityConverter;
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;
        private readonly IEntityConverter<RealmResource, IResource> _resourceEntityConverter;
        private readonly IEnumConverter<PassFailNa> _passFailNaEnumConverter;

        public RealmIssueFieldHistoryManagedEntityConverter(IEntitySynchronizer<IIssueFieldHistory> entitySynchronizer,
            IIssueFieldHistoryMetaDataConverter metaDataConverter,
            IEntityConverter<Data.RealmDatabase.Model.Issue.RealmIssueFieldTemplate, IIssueFieldTemplate> issueFieldTemplateEntityConverter,
            IEntityConverter<RealmUser, IUser> userEntityConverter,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter,
            IEntityConverter<RealmResource, IResource> resourceEntityConverter,
            IEnumConverter<PassFailNa> passFailNaEnumConverter) : base(entitySynchronizer)
        {
            issueFieldTemplateEntityConverter.AssertNotNull(nameof(issueFieldTemplateEntityConverter));
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));
            metaDataConverter.AssertNotNull(nameof(metaDataConverter));
            resourceEntityConverter.AssertNotNull(nameof(resourceEntityConverter));
            passFailNaEnumConverter.AssertNotNull(nameof(passFailNaEnumConverter));

            _metaDataConverter = metaDataConverter;
            _issueFieldTemplateEntityConverter = issueFieldTemplateEntityConverter;
            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
            _resourceEntityConverter = resourceEntityConverter;
            _passFailNaEnumConverter = passFailNaEnumConverter;
        }

        protected override IUnresolvedEntity<IIssueFieldHistory> DoConversion(RealmIssueFieldHistory data, IConversionContext conversionContext, Func<IIssueFieldHistory, Func<Func<Task>, IUnresolvedEntity<IIssueFieldHistory>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            // The template and both creator links are checked against their stored ids before any
            // of them is converted below.
            CheckMissingEntity(data.IssueFieldTemplate, data.IssueFieldTemplateId);
            CheckMissingEntity(data.CreatedByUser, data.CreatedByUserId);
            CheckMissingEntity(data.CreatedByTeam, data.CreatedByTeamId);

            // The template is converted before the entity exists, because its ContentType, read
            // from the not-yet-resolved entity, decides which history class Create builds.
            IUnresolvedEntity<IIssueFieldTemplate> unresolvedIssueFieldTemplate = _issueFieldTemplateEntityConverter.Convert(data.IssueFieldTemplate, conversionContext);
            var entity = Create(data, unresolvedIssueFieldTemplate.Entity.ContentType);

            Func<Func<Task>, IUnresolvedEntity<IIssueFieldHistory>> unresolvedEntityConstructor = unresolvedEntityFactory(entity);

            // This assignment must come before the value branches and the metadata parsing below,
            // which both read entity.IssueFieldTemplate.
            entity.IssueFieldTemplate = unresolvedIssueFieldTemplate.Entity;

            IUnresolvedEntity<IUser> unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            IUnresolvedEntity<ITeam> unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            string value = data.Value;

            // The default is an already-completed task, and only a stored image replaces it, so
            // string and pass/fail/NA values add nothing to wait for.
            Func<Task> valueResolvingTask = () => Task.CompletedTask;

            if (entity is StringIssueFieldHistory stringFieldEntity)
            {
                stringFieldEntity.Value = value;
            }
            else if (entity is PassFailNaIssueFieldHistory passFailNaFieldEntity)
            {
                passFailNaFieldEntity.RawValue = value;
                // A null value reaches the enum converter as an empty string, while RawValue keeps
                // the original null.
                passFailNaFieldEntity.Value = _passFailNaEnumConverter.FromString(value ?? string.Empty); 
            }
            else if (entity is ImageIssueFieldHistory imageIssueFieldHistoryEntity)
            {
                // A stored image takes precedence; without one, only a ReadOnlyImage template
                // falls back to its metadata preset, and Image or Signature histories keep no
                // value.
                if (data.FieldHistoryImage != null)
                {
                    IUnresolvedEntity<IResource> unresolvedImage = _resourceEntityConverter.Convert(data.FieldHistoryImage, conversionContext);
                    imageIssueFieldHistoryEntity.Value = unresolvedImage.Entity;

                    // The method group is stored rather than called, so the image resolution
                    // starts only when the callback runs.
                    valueResolvingTask = unresolvedImage.ResolveAsync;
                }
                else if (entity.IssueFieldTemplate.ContentType == IssueFieldTemplateContentType.ReadOnlyImage)
                {
                    //If the image is missing, set the default value as defined in the MetaData
                    if (entity.IssueFieldTemplate.MetaData is IReadOnlyImageFieldTemplateMetaData readOnlyImageFieldTemplateMetaData)
                    {
                        IImagePreset imagePreset = readOnlyImageFieldTemplateMetaData.Preset;
                        // Metadata without a preset leaves Value unset.
                        if(imagePreset != null)
                            imageIssueFieldHistoryEntity.Value = imagePreset.Value;
                    }
                }
            }

            // Null metadata JSON is passed as an empty string, and the template's content type
            // tells the converter which metadata shape to read; only the resulting MetaData is
            // stored on the entity.
            var unresolvedMetaData = _metaDataConverter.FromJson(data.Meta ?? string.Empty, entity.IssueFieldTemplate.ContentType, conversionContext);
            entity.MetaData = unresolvedMetaData.MetaData;

            return unresolvedEntityConstructor(async () =>
            {
                // All four tasks run together; for a string history, for example, they are the
                // template, user and team resolutions plus a completed task.
                await Task.WhenAll(
                    unresolvedIssueFieldTemplate.ResolveAsync(),
                    unresolvedCreatedByUser.ResolveAsync(),
                    unresolvedCreatedByTeam.ResolveAsync(),
                    valueResolvingTask()
                );
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmIssueFieldHistory data)
        {
            return data.Id;
        }

        private BaseIssueFieldHistory Create(RealmIssueFieldHistory data, IssueFieldTemplateContentType issueFieldTemplateContentType)
        {
            // Unknown is rejected before the switch, so it never reaches the default branch that
            // would otherwise build a string history.
            if (issueFieldTemplateContentType == IssueFieldTemplateContentType.Unknown)
                throw new Exception("Cannot convert field history with FieldTemplateContentType " + issueFieldTemplateContentType);

            BaseIssueFieldHistory entity;

            switch (issueFieldTemplateContentType)
            {
                // Read-only image, image and signature templates all map to
                // ImageIssueFieldHistory; pass/fail/NA gets its own class, and every other type
                // falls to StringIssueFieldHistory.
                case IssueFieldTemplateContentType.ReadOnlyImage:
                    entity = new ImageIssueFieldHistory(data.Id);
                    break;
                case IssueFieldTemplateContentType.Image:
                    entity = new ImageIssueFieldHistory(data.Id);
                    break;
                case IssueFieldTemplateContentType.Signature:
                    entity = new ImageIssueFieldHistory(data.Id);
                    break;
                case IssueFieldTemplateContentType.PassFailNa:
                    entity = new PassFailNaIssueFieldHistory(data.Id);
                    break;
                default:
                    entity = new StringIssueFieldHistory(data.Id);
                    break;
            }

            // These shared fields are set on every subclass, with RawValue holding the stored
            // string unchanged whatever the type.
            entity.CreatedDate = data.CreatedDate;
            entity.ReceivedDate = data.ReceivedDate;
            entity.RawValue = data.Value;
            entity.IsSynchronized = !data.NeedSync;
            return entity;
        }
    }
}
