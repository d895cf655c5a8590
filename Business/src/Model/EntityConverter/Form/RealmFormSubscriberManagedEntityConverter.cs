/*
 * Turns a stored Realm form subscriber record into a business FormSubscriber, following the same
 * check, build, convert and defer pattern as the form converter. After checking the user and form
 * links, it converts the creating user, the creating team and the subscribed user. Each converted
 * entity is attached immediately, and all three resolutions are awaited before the subscriber
 * joins the synchronizer.
 */
using System.Threading.Tasks;
using EntitySynchronizer.Extensions;
using Business.Contract.Model.Form;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Common.Extension;
using EntitySynchronizer.Contract.Synchronizer;
using FormSubscriber = Data.RealmDatabase.Model.Form.RealmFormSubscriber;

namespace Business.Model.EntityConverter.Form
{
    #region Type Declarations

    internal class RealmFormSubscriberManagedEntityConverter : AbstractManagedEntityConverter<FormSubscriber,
        IFormSubscriber>
    {
        #region Instance Fields

        /// <summary>
        /// The user converter serves both the creating user and the subscribed user, so it is
        /// called twice per conversion.
        /// </summary>
        private readonly IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> _teamEntityConverter;

        #endregion

        #region Instance Constructors

        public RealmFormSubscriberManagedEntityConverter(IEntitySynchronizer<IFormSubscriber> formSubscriberSynchronizer,
            IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> userEntityConverter,
            IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> teamEntityConverter) : base(
            formSubscriberSynchronizer)
        {
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        #endregion

        #region Implementation

        protected override IUnresolvedEntity<IFormSubscriber> DoConversion(FormSubscriber data,
            IConversionContext conversionContext,
            System.Func<IFormSubscriber, System.Func<System.Func<Task>, IUnresolvedEntity<IFormSubscriber>>>
                unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            // The subscribed user and the form are checked against their stored ids before
            // anything is built.
            CheckMissingEntity(data.User, data.UserId);
            CheckMissingEntity(data.Form, data.FormId);

            var entity = Create(data);
            // resultFactory is obtained for the new subscriber before its relations are converted,
            // and it is applied to the resolve callback at the end.
            var resultFactory = unresolvedEntityFactory(entity);

            // Each converted entity is attached straight away, and its wrapper is kept for the
            // deferred resolution.
            var unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            var unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            var unresolvedUser = _userEntityConverter.Convert(data.User, conversionContext);
            entity.User = unresolvedUser.Entity;

            return resultFactory(async () =>
            {
                // The three resolutions run concurrently. A failure in any of them propagates from
                // the await and skips the synchronizer step.
                await Task.WhenAll(
                    unresolvedCreatedByUser.ResolveAsync(),
                    unresolvedCreatedByTeam.ResolveAsync(),
                    unresolvedUser.ResolveAsync());
                
                // This is reached only once the creator and user entities are resolved.
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(FormSubscriber data)
        {
            return data.Id;
        }

        /// <summary>
        /// Copies the record's scalar fields. IsSynchronized inverts NeedSync, so a record with
        /// NeedSync true yields an entity with IsSynchronized false, and vice versa.
        /// </summary>
        private Entity.Form.FormSubscriber Create(FormSubscriber data)
        {
            return new Entity.Form.FormSubscriber(data.Id)
            {
                IsSynchronized = !data.NeedSync,
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate
            };
        }

        #endregion
    }

    #endregion
}
