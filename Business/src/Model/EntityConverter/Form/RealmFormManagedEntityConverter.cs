/*
 * Turns a stored Realm form record into a business Form. Its profile, template, creating user and
 * creating team are converted through injected converters that share the caller's conversion
 * context. DoConversion checks the four links against their ids, builds the Form from the record's
 * own fields, and attaches each converted related entity at once. Completion is deferred: the
 * returned unresolved entity carries a callback that awaits all four child resolutions and only
 * then ties the form to the base class's synchronizer.
 */
using System;
using EntitySynchronizer.Extensions;
using System.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Form;
using Common.Extension;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Synchronizer;
using FormEntity = Data.RealmDatabase.Model.Form.RealmForm;
using FormProfileEntity = Data.RealmDatabase.Model.Form.RealmFormProfile;
using FormTemplateEntity = Data.RealmDatabase.Model.Form.RealmFormTemplate;

namespace Business.Model.EntityConverter.Form
{
    #region Type Declarations

    internal class RealmFormManagedEntityConverter : AbstractManagedEntityConverter<FormEntity, IForm>
    {
        #region Instance Fields

        /// <summary>
        /// These are converters for the four related records, and each one is called once per
        /// DoConversion.
        /// </summary>
        private readonly IEntityConverter<FormProfileEntity, IFormProfile> _formProfileEntityConverter;
        private readonly IEntityConverter<FormTemplateEntity, IFormTemplate> _formTemplateEntityConverter;
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;

        #endregion

        #region Instance Constructors

        /// <summary>
        /// The form synchronizer goes to the base class, and the deferred resolve step later
        /// reaches it through the Synchronizer property.
        /// </summary>
        public RealmFormManagedEntityConverter(IEntitySynchronizer<IForm> formSynchronizer,
            IEntityConverter<FormProfileEntity, IFormProfile> formProfileEntityConverter,
            IEntityConverter<FormTemplateEntity, IFormTemplate> formTemplateEntityConverter,
            IEntityConverter<RealmUser, IUser> userEntityConverter,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter) : base(formSynchronizer)
        {
            formProfileEntityConverter.AssertNotNull(nameof(formProfileEntityConverter));
            formTemplateEntityConverter.AssertNotNull(nameof(formTemplateEntityConverter));
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _formProfileEntityConverter = formProfileEntityConverter;
            _formTemplateEntityConverter = formTemplateEntityConverter;
            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// unresolvedEntityFactory is curried. Applied to the new entity, it yields a function that
        /// wraps the resolve callback into the IUnresolvedEntity this method returns.
        /// </summary>
        protected override IUnresolvedEntity<IForm> DoConversion(FormEntity data, IConversionContext conversionContext,
            Func<IForm, Func<Func<Task>, IUnresolvedEntity<IForm>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            // Each navigation object is passed with its stored foreign id, before anything is
            // built or converted.
            CheckMissingEntity(data.FormProfile, data.FormProfileId);
            CheckMissingEntity(data.FormTemplate, data.FormTemplateId);
            CheckMissingEntity(data.CreatedByUser, data.CreatedByUserId);
            CheckMissingEntity(data.CreatedByTeam, data.CreatedByTeamId);

            // The Form is created and handed to the factory before any related record is
            // converted. The resulting resultFactory is only used at the end.
            var entity = Create(data);
            var resultFactory = unresolvedEntityFactory(entity);

            // The entity from each converter's unresolved wrapper is attached to the form
            // immediately. The wrapper is kept so that its ResolveAsync can be awaited later.
            var unresolvedFormProfile = _formProfileEntityConverter.Convert(data.FormProfile, conversionContext);
            entity.FormProfile = unresolvedFormProfile.Entity;

            var unresolvedFormTemplate = _formTemplateEntityConverter.Convert(data.FormTemplate, conversionContext);
            entity.FormTemplate = unresolvedFormTemplate.Entity;

            var unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            var unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            // The lambda is only passed along here, not run, so child resolution and
            // synchronization wait until the returned entity's callback is invoked.
            return resultFactory(async () =>
            {
                // The four resolutions run concurrently, and the await completes once all have
                // finished. If any resolution fails, the await throws and synchronization is
                // skipped. A null profile wrapper is replaced by an already completed task.
                await Task.WhenAll(
                    unresolvedFormProfile?.ResolveAsync() ?? Task.CompletedTask,
                    unresolvedFormTemplate.ResolveAsync(),
                    unresolvedCreatedByUser.ResolveAsync(),
                    unresolvedCreatedByTeam.ResolveAsync());

                // This runs only after every related entity has resolved, so the form joins the
                // synchronizer with its links complete.
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        /// <summary>
        /// Supplies the stored record's Id as the key of the converted form.
        /// </summary>
        protected override string GetId(FormEntity data)
        {
            return data.Id;
        }

        /// <summary>
        /// Copies only the scalar fields, and DoConversion fills in the related entities
        /// afterwards. System.Convert.ToDecimal turns the stored rank into a decimal and throws
        /// OverflowException for a value outside decimal's range.
        /// </summary>
        private Entity.Form.Form Create(FormEntity data)
        {
            return new Entity.Form.Form(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                Rank = System.Convert.ToDecimal(data.Rank)
            };
        }

        #endregion
    }

    #endregion
}
