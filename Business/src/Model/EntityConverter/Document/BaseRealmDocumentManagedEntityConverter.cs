/*
 * Turns a RealmDocument into a business document entity whose concrete type each subclass builds
 * through Create. DoConversion creates the entity, converts its creating user and team with the
 * injected converters under the same conversion context, and assigns their entities at once. It
 * then gives the unresolved-entity factory a callback that waits for both references to resolve
 * and only afterwards synchronizes the entity through the inherited Synchronizer.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Document;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Document;
using Common.Extension;
using Data.RealmDatabase.Model.Document;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Document
{
    internal abstract class BaseRealmDocumentManagedEntityConverter<TBusinessDocument, TImpl> : AbstractManagedEntityConverter<RealmDocument, TBusinessDocument> where TImpl : BaseDocument, ISynchronizableEntity<TBusinessDocument>, TBusinessDocument where TBusinessDocument : class, IDocument
    {
        private readonly IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> _teamEntityConverter;

        /// <summary>
        /// Supplies the concrete entity with its own fields set; DoConversion fills in the user and
        /// team references after this returns.
        /// </summary>
        protected abstract TImpl Create(RealmDocument data);

        public BaseRealmDocumentManagedEntityConverter(
            IEntitySynchronizer<TBusinessDocument> documentEntitySynchronizer,
            IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> userEntityConverter,
            IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> teamEntityConverter) : base(documentEntitySynchronizer)
        {
            // Both converters are checked here because DoConversion calls them on every conversion
            // without checking again.
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        protected override IUnresolvedEntity<TBusinessDocument> DoConversion(RealmDocument data, IConversionContext conversionContext, Func<TBusinessDocument, Func<Func<Task>, IUnresolvedEntity<TBusinessDocument>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);
            // The factory binds the new entity first; its result then takes the resolve callback
            // built at the end.
            var createUnresolved = unresolvedEntityFactory.Invoke(entity);

            var unresolvedUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedUser.Entity;

            var unresolvedTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedTeam.Entity;

            // Synchronization comes after both resolves complete; if either task fails, the await
            // throws and the entity is not synchronized.
            return createUnresolved.Invoke(async () =>
            {
                await Task.WhenAll(
                    unresolvedUser.ResolveAsync(),
                    unresolvedTeam.ResolveAsync());

                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmDocument data)
        {
            return data.Id;
        }
    }
}
