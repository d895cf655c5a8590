/*
 * Builds a business-side form field history from its Realm record and picks the concrete history
 * type from the content type of the record's converted form field template. The template, the
 * creator user, the creator team and, for attached images, a resource are converted through
 * injected converters. Their resolve tasks are gathered into one deferred step. That step waits
 * for all of them and only then attaches the entity to the synchronizer held by the base class.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Model.Entity.Form.Field;
using Business.Model.EntityConverter;
using Business.Model.MetaDataConverter;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Form.Field;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using System;
using System.Threading.Tasks;
using Business.Contract.Exceptions.ModelConversion;
using Business.Contract.Model;
using Business.Contract.Model.Common;
using Business.Contract.Model.Resource;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using DynamicData;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class RealmFormFieldHistoryManagedEntityConverter : AbstractManagedEntityConverter<RealmFormFieldHistory, IFormFieldHistory>
    {
        private readonly IFormFieldHistoryMetaDataConverter _metaDataConverter;
        private readonly IEntityConverter<RealmFormFieldTemplate, IFormFieldTemplate> _formFieldTemplateEntityConverter;
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;
        private readonly IEntityConverter<RealmResource, IResource> _resourceEntityConverter;
        /// <summary>
        /// Turns the stored answer text into a PassFailNa value for pass/fail histories.
        /// </summary>
        private readonly IEnumConverter<PassFailNa> _passFailNaEnumConverter;

        /// <summary>
        /// Every collaborator except the synchronizer is asserted non-null here; the synchronizer
        /// goes straight to the base constructor.
        /// </summary>
        public RealmFormFieldHistoryManagedEntityConverter(IEntitySynchronizer<IFormFieldHistory> formFieldHistorySynchronizer, IFormFieldHistoryMetaDataConverter metaDataConverter, IEntityConverter<RealmFormFieldTemplate, IFormFieldTemplate> formFieldTemplateEntityConverter, IEntityConverter<RealmUser, IUser> userEntityConverter, IEntityConverter<RealmTeam, ITeam> teamEntityConverter, IEntityConverter<RealmResource, IResource> resourceEntityConverter, IEnumConverter<PassFailNa> passFailNaEnumConverter) : base(formFieldHistorySynchronizer)
        {
            formFieldTemplateEntityConverter.AssertNotNull(nameof(formFieldTemplateEntityConverter));
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));
            metaDataConverter.AssertNotNull(nameof(metaDataConverter));
            resourceEntityConverter.AssertNotNull(nameof(resourceEntityConverter));
            passFailNaEnumConverter.AssertNotNull(nameof(passFailNaEnumConverter));

            _formFieldTemplateEntityConverter = formFieldTemplateEntityConverter;
            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
            _resourceEntityConverter = resourceEntityConverter;
            _passFailNaEnumConverter = passFailNaEnumConverter;
            _metaDataConverter = metaDataConverter;
        }

        /// <summary>
        /// Conversion itself is synchronous. unresolvedEntityFactory is applied in two stages:
        /// first to the entity, then to the delegate that the returned unresolved entity runs to
        /// resolve it.
        /// </summary>
        protected override IUnresolvedEntity<IFormFieldHistory> DoConversion(RealmFormFieldHistory data, IConversionContext conversionContext, Func<IFormFieldHistory, Func<Func<Task>, IUnresolvedEntity<IFormFieldHistory>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));
            // The three required references are checked against their stored ids before any
            // conversion work starts.
            CheckMissingEntity(data.FormFieldTemplate, data.FormFieldTemplateId);
            CheckMissingEntity(data.CreatedByUser, data.CreatedByUserId);
            CheckMissingEntity(data.CreatedByTeam, data.CreatedByTeamId);

            // The template has to be converted first because its ContentType decides which
            // concrete history Create returns.
            var unresolvedFormFieldTemplate = _formFieldTemplateEntityConverter.Convert(data.FormFieldTemplate, conversionContext);
            var entity = Create(data, unresolvedFormFieldTemplate.Entity.ContentType);
            // The entity goes to the factory right after creation, before its references are
            // filled in; the resolve delegate is supplied only at the end.
            var unresolvedEntity = unresolvedEntityFactory(entity);
            entity.FormFieldTemplate = unresolvedFormFieldTemplate.Entity;
            
            var unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            var unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            // set pseudo, to fit with polymorphism:
            var value = data.Value;
            // Defaults to an already completed task, so the final Task.WhenAll still gets four
            // tasks when the value needs no resolving.
            var valueResolvingTask = new Func<Task>(() => Task.CompletedTask);
            if (entity is StringFormFieldHistory stringFieldEntity)
            {
                stringFieldEntity.Value = value;
            }

            // RawValue is set again here alongside the parsed enum, and a null value is parsed as
            // an empty string.
            if (entity is PassFailNaFormFieldHistory passFailNaFieldEntity)
            {
                passFailNaFieldEntity.RawValue = value;
                passFailNaFieldEntity.Value = _passFailNaEnumConverter.FromString(value ?? string.Empty);
            }

            else if (entity is ImageFormFieldHistory imageFormFieldHistoryEntity)
                if (data.FieldHistoryImage != null)
                {
                    // An attached image wins over any template preset, and its resource resolve
                    // task replaces the default so the final wait covers it.
                    var fieldImageResource = _resourceEntityConverter.Convert(data.FieldHistoryImage, conversionContext);
                    imageFormFieldHistoryEntity.Value = fieldImageResource.Entity;
                    valueResolvingTask = fieldImageResource.ResolveAsync;
                }
                else if (entity.FormFieldTemplate.ContentType == FormFieldTemplateContentType.ReadOnlyImage)
                {
                    if (entity.FormFieldTemplate.MetaData is IReadOnlyImageFieldTemplateMetaData metaData && metaData.Preset is { } preset)
                    {
                        imageFormFieldHistoryEntity.Value = preset.Value;
                    }
                }

            // A null Meta is passed as empty text, and the template's content type tells the
            // metadata converter which shape to parse.
            var unresolvedMetaData = _metaDataConverter.FromJson(data.Meta ?? string.Empty, entity.FormFieldTemplate.ContentType, conversionContext);
            entity.MetaData = unresolvedMetaData.MetaData;

            return unresolvedEntity(async () =>
            {
                // The waits run concurrently; for example, a string history waits on the template,
                // user and team plus the completed default task.
                await Task.WhenAll(unresolvedFormFieldTemplate.ResolveAsync(), unresolvedCreatedByUser.ResolveAsync(), unresolvedCreatedByTeam.ResolveAsync(), valueResolvingTask());
                
                // Synchronization is attached only once every related entity has resolved.
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmFormFieldHistory data) => data.Id;

        /// <summary>
        /// Unknown throws, the three image-like types share ImageFormFieldHistory, PassFailNa has
        /// its own class and any other type becomes a string history. Every branch copies the dates
        /// and raw value and inverts NeedSync, so a record with NeedSync true gives IsSynchronized
        /// false.
        /// </summary>
        private BaseFormFieldHistory Create(RealmFormFieldHistory data, FormFieldTemplateContentType formFieldTemplateContentType)
        {
            switch (formFieldTemplateContentType)
            {
                case FormFieldTemplateContentType.Unknown:
                    throw new Exception("Cannot convert field history with FieldTemplateContentType " + formFieldTemplateContentType);
                case FormFieldTemplateContentType.ReadOnlyImage:
                    return new ImageFormFieldHistory(data.Id) { CreatedDate = data.CreatedDate, ReceivedDate = data.ReceivedDate, RawValue = data.Value, IsSynchronized = !data.NeedSync };
                case FormFieldTemplateContentType.Signature:
                    return new ImageFormFieldHistory(data.Id) { CreatedDate = data.CreatedDate, ReceivedDate = data.ReceivedDate, RawValue = data.Value, IsSynchronized = !data.NeedSync };
                case FormFieldTemplateContentType.Image:
                    return new ImageFormFieldHistory(data.Id) { CreatedDate = data.CreatedDate, ReceivedDate = data.ReceivedDate, RawValue = data.Value, IsSynchronized = !data.NeedSync };
                case FormFieldTemplateContentType.PassFailNa:
                    return new PassFailNaFormFieldHistory(data.Id) { CreatedDate = data.CreatedDate, ReceivedDate = data.ReceivedDate, RawValue = data.Value, IsSynchronized = !data.NeedSync };
                default:
                    return new StringFormFieldHistory(data.Id) { CreatedDate = data.CreatedDate, ReceivedDate = data.ReceivedDate, RawValue = data.Value, IsSynchronized = !data.NeedSync };
            }
        }
    }
}
