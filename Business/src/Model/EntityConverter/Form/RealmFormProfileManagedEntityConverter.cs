/*
 * Turns a stored form profile into an IFormProfile. Create copies the dates, template code and
 * title. DoConversion then converts the creating user and team through the nested converters and
 * attaches their entities immediately. The returned resolver waits for both links and only then
 * passes the profile to the synchronizer. The entity is built and wrapped before the nested
 * conversions so the result exists while its links are pending.
 */
using System.Threading.Tasks;
using EntitySynchronizer.Extensions;
using Business.Contract.Model.Form;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Common.Extension;
using EntitySynchronizer.Contract.Synchronizer;
using FormProfile = Data.RealmDatabase.Model.Form.RealmFormProfile;

namespace Business.Model.EntityConverter.Form
{
    #region Type Declarations

    /// <summary>
    /// Converts a stored form profile, attaching the creating user and team.
    /// </summary>
    internal class RealmFormProfileManagedEntityConverter : AbstractManagedEntityConverter<FormProfile, IFormProfile>
    {
        #region Instance Fields

        /// <summary>
        /// Converts the stored creating user; the shared conversion context is passed through
        /// unchanged.
        /// </summary>
        private readonly IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> _teamEntityConverter;

        #endregion

        #region Instance Constructors

        public RealmFormProfileManagedEntityConverter(IEntitySynchronizer<IFormProfile> formProfileSynchronizer,
            IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> userEntityConverter,
            IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> teamEntityConverter) : base(
            formProfileSynchronizer)
        {
            // Both nested converters are required and are null-checked before being stored.
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Nothing on the profile is checked for missing links before conversion; the user and team
        /// are passed on as stored.
        /// </summary>
        protected override IUnresolvedEntity<IFormProfile> DoConversion(FormProfile data,
            IConversionContext conversionContext,
            System.Func<IFormProfile, System.Func<System.Func<Task>, IUnresolvedEntity<IFormProfile>>>
                unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            // Built first so the nested results can be attached to this instance.
            var entity = Create(data);
            var resultFactory = unresolvedEntityFactory(entity);

            // Convert returns its entity right away, so the user reference is set before it has
            // resolved.
            var unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            var unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            // The profile is synchronized only after both the user and the team have resolved.
            return resultFactory(async () =>
            {
                // The user and team resolve in parallel; the profile is synchronized only when
                // both succeed, and a failure in either skips synchronization.
                await Task.WhenAll(
                    unresolvedCreatedByUser.ResolveAsync(),
                    unresolvedCreatedByTeam.ResolveAsync());

                entity.SynchronizeThrough(Synchronizer);
            });
        }

        /// <summary>
        /// The same stored Id passed to the entity constructor in Create.
        /// </summary>
        protected override string GetId(FormProfile data)
        {
            return data.Id;
        }

        /// <summary>
        /// Only scalar columns are copied here; the links are attached afterwards in DoConversion.
        /// </summary>
        private Entity.Form.FormProfile Create(FormProfile data)
        {
            return new Entity.Form.FormProfile(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                FormTemplateCode = data.FormTemplateCode,
                Title = data.Title
            };
        }

        #endregion
    }

    #endregion
}
