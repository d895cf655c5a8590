/*
 * Converts a stored Realm location record into a business Location entity, and waits until the
 * user and team that created it are resolved before attaching the entity to its synchronizer.
 * DoConversion fills the plain fields through Create and passes the entity to the factory from the
 * base class. It then converts CreatedByUser and CreatedByTeam through the injected converters,
 * using the same conversion context. Those references are assigned at once, while their resolution
 * and the SynchronizeThrough call run only inside the callback given to the factory.
 */
using Common.Drawing;
using Common.Extension;
using System;
using System.Text;
using System.Threading.Tasks;
using Business.Contract.Model.Location;
using Common.Contract.Converter;
using Business.Model.Entity.Location;
using Data.RealmDatabase.Model.Location;
using EntitySynchronizer.Contract.Synchronizer;
using System.Linq;
using System.Collections.ObjectModel;
using Data.RealmDatabase.Model.User;
using Business.Contract.Model.User;
using Data.RealmDatabase.Model.Team;
using Business.Contract.Model.Team;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Location
{
    internal class RealmLocationManagedEntityConverter : AbstractManagedEntityConverter<RealmLocation, ILocation>
    {
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;

        public RealmLocationManagedEntityConverter(IEntitySynchronizer<ILocation> locationSynchronizer,
            IEntityConverter<RealmUser, IUser> userEntityConverter,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter) : base(locationSynchronizer)
        {
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        protected override IUnresolvedEntity<ILocation> DoConversion(RealmLocation data, IConversionContext conversionContext, Func<ILocation, Func<Func<Task>, IUnresolvedEntity<ILocation>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            // The entity is created and handed to the factory before the related user and team are
            // converted, so the returned wrapper already refers to this instance.
            var entity = Create(data);
            var unresolvedEntity = unresolvedEntityFactory(entity);

            // The creator user's Entity is stored right away even though it may still be
            // unresolved; its ResolveAsync is awaited later in the callback.
            var unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            var unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            return unresolvedEntity(async () =>
            {
                await Task.WhenAll(
                    unresolvedCreatedByUser.ResolveAsync(),
                    unresolvedCreatedByTeam.ResolveAsync()
                );

                // Synchronization is attached only after both related resolutions finish, so it is
                // not reached while the creator references are still pending.
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmLocation data)
        {
            return data.Id;
        }

        private Business.Model.Entity.Location.Location Create(RealmLocation data)
        {
            // IsSynchronized inverts the stored NeedSync flag. Tags holds only each tag's Title,
            // copied into a new list, so later changes to data.Tags are not reflected.
            return new Business.Model.Entity.Location.Location(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,

                ClientId = data.ClientId,
                Coordinates = new PointD(data.X, data.Y),
                ExternalReference = data.ExternalReference,
                Title = data.Title,
                IsSynchronized = !data.NeedSync,
                Tags = new ReadOnlyCollection<string>(data.Tags.ToList().Select(x => x.Title).ToList())
            };
        }
    }
}
