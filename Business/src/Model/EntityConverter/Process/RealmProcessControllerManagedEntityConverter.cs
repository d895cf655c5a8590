/*
 * Turns a stored Realm process controller record into a business process controller, filling its
 * own fields directly and its creator user, creator team and team through the user and team
 * converters passed in. DoConversion builds the entity and gets a per-entity factory from the base
 * class's delegate. It then sets each reference to the entity that the related conversion returns,
 * before that conversion is resolved. The returned unresolved entity carries a resolve step that
 * awaits all three related resolves and only then synchronizes the controller through the base
 * class's Synchronizer.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Process;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Process;
using Common.Extension;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Process
{
    internal class RealmProcessControllerManagedEntityConverter : AbstractManagedEntityConverter<RealmProcessController, IProcessController>
    {
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;

        public RealmProcessControllerManagedEntityConverter(IEntitySynchronizer<IProcessController> controllerSynchronizer,
                                        IEntityConverter<RealmUser, IUser> userEntityConverter,
                                        IEntityConverter<RealmTeam, ITeam> teamEntityConverter) : base(controllerSynchronizer)
        {
            // The synchronizer goes to the base constructor, so only the two related converters
            // are checked here.
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        protected override IUnresolvedEntity<IProcessController> DoConversion(RealmProcessController data, IConversionContext conversionContext, System.Func<IProcessController, System.Func<System.Func<Task>, IUnresolvedEntity<IProcessController>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);
            // The factory is taken for this entity before any related record is converted, and it
            // later wraps the resolve step built below.
            System.Func<System.Func<Task>, IUnresolvedEntity<IProcessController>> unresolvedProcessControllerFactory = unresolvedEntityFactory(entity);

            var unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            var unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            var unresolvedTeam = _teamEntityConverter.Convert(data.Team, conversionContext);
            entity.Team = unresolvedTeam.Entity;

            // The three related resolves run concurrently through Task.WhenAll; if any of them
            // faults, the await rethrows and SynchronizeThrough is never reached.
            return unresolvedProcessControllerFactory(async () =>
            {
                //wait resolve all unresolved entities
                await Task.WhenAll(unresolvedCreatedByUser.ResolveAsync(),
                                   unresolvedCreatedByTeam.ResolveAsync(),
                                   unresolvedTeam.ResolveAsync());

                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmProcessController data)
        {
            return data.Id;
        }

        private ProcessController Create(RealmProcessController data)
        {
            // IsSynchronized is the inverse of the stored NeedSync flag, so a record marked as
            // needing sync yields false.
            return new ProcessController(data.Id)
            {
                IsSynchronized = !data.NeedSync,
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate
            };
        }
    }
}
