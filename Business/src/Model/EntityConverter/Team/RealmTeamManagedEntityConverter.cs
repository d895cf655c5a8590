/*
 * Converts a stored Realm team record into a business team, copying its own fields and linking its
 * team profile through an injected profile converter. DoConversion builds the team, gets the
 * per-entity factory from the base class's delegate and assigns the converted profile entity right
 * away. It returns an unresolved team whose resolve step awaits the profile's resolve before
 * synchronizing the team through the base class's Synchronizer.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Team;
using Business.Model.Entity.Team;
using Data.RealmDatabase.Model.Team;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using Common.Extension;

namespace Business.Model.EntityConverter.Team
{
    internal class RealmTeamManagedEntityConverter : AbstractManagedEntityConverter<RealmTeam, ITeam>
    {
        private readonly IEntityConverter<RealmTeamProfile, ITeamProfile> _teamProfileEntityConverter;

        public RealmTeamManagedEntityConverter(IEntitySynchronizer<ITeam> teamSynchronizer, IEntityConverter<RealmTeamProfile, ITeamProfile> teamProfileEntityConverter) : base(teamSynchronizer)
        {
            teamProfileEntityConverter.AssertNotNull(nameof(teamProfileEntityConverter));

            _teamProfileEntityConverter = teamProfileEntityConverter;
        }

        protected override IUnresolvedEntity<ITeam> DoConversion(RealmTeam data, IConversionContext conversionContext, System.Func<ITeam, System.Func<System.Func<Task>, IUnresolvedEntity<ITeam>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));
            
            var entity = Create(data);
            System.Func<System.Func<Task>, IUnresolvedEntity<ITeam>> unresolvedTeamFactory = unresolvedEntityFactory(entity);

            var unresolvedTeamProfile = _teamProfileEntityConverter.Convert(data.TeamProfile, conversionContext);
            entity.TeamProfile = unresolvedTeamProfile.Entity;
            
            return unresolvedTeamFactory(async () =>
            {
                //wait resolve all unresolved entities
                await unresolvedTeamProfile.ResolveAsync();

                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmTeam data)
        {
            return data.Id;
        }

        private Entity.Team.Team Create(RealmTeam data)
        {
            return new Entity.Team.Team(data.Id)
            {
                Current = data.Current,
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                Description = data.Description,
                Initials = data.Code,
                Name = data.Name,
                Code = data.Code,
                Tags = new ReadOnlyCollection<string>(data.Tags.ToList().Select(x => x.Title).ToList())
            };
        }
    }
}
