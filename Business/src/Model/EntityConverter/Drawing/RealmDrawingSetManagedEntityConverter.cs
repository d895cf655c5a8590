/*
 * Converts a RealmDrawingSet into a DrawingSet entity with its creating user and team attached
 * through their own converters. The callback given to the factory synchronizes the set first and
 * then returns a task that completes once both references have resolved, so synchronization does
 * not wait for or depend on those resolves.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Drawing;
using Common.Extension;
using Data.RealmDatabase.Model.Drawing;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Drawing
{
    internal class RealmDrawingSetManagedEntityConverter : AbstractManagedEntityConverter<RealmDrawingSet, IDrawingSet>
    {
        private readonly IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> _userEntityConverter;

        private readonly IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> _teamEntityConverter;

        public RealmDrawingSetManagedEntityConverter(
            IEntitySynchronizer<IDrawingSet> synchronizer,
            IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> userEntityConverter,
            IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> teamEntityConverter)
            : base(synchronizer)
        {
            // Both converters are checked at construction because DoConversion uses them on every
            // call without checking again.
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        protected override IUnresolvedEntity<IDrawingSet> DoConversion(RealmDrawingSet data, IConversionContext conversionContext, Func<IDrawingSet, Func<Func<Task>, IUnresolvedEntity<IDrawingSet>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);
            // The factory gets the entity first; the resulting function turns the resolve callback
            // below into the unresolved entity returned to the caller.
            var createUnresolved = unresolvedEntityFactory.Invoke(entity);

            var unresolvedUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            // The user entity is assigned before its resolve task runs, which happens only inside
            // the callback.
            entity.CreatedByUser = unresolvedUser.Entity;

            var unresolvedTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedTeam.Entity;

            return createUnresolved.Invoke(() =>
            {
                entity.SynchronizeThrough(Synchronizer);

                return Task.WhenAll(
                    unresolvedUser.ResolveAsync(),
                    unresolvedTeam.ResolveAsync());
            });
        }

        protected override string GetId(RealmDrawingSet data)
        {
            return data.Id;
        }

        /// <summary>
        /// Copies only the dates, sort value and title; user and team come from DoConversion.
        /// </summary>
        private Model.Entity.Drawing.DrawingSet Create(RealmDrawingSet data)
        {
            return new Model.Entity.Drawing.DrawingSet(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                Sort = data.Sort,
                Title = data.Title,
            };
        }
    }
}
