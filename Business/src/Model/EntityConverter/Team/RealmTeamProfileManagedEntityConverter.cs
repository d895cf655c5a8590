/*
 * Maps a stored team profile to a team profile entity holding its title and its created and
 * received dates. The entity is paired with the factory before the resolve delegate is built, and
 * that delegate runs synchronously.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Team;
using Business.Model.Entity.Team;
using Common.Extension;
using Data.RealmDatabase.Model.Team;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Team
{
    /// <summary>
    /// Converts a stored team profile; it has no linked records, so resolving only starts
    /// synchronization.
    /// </summary>
    internal class RealmTeamProfileManagedEntityConverter : AbstractManagedEntityConverter<RealmTeamProfile, ITeamProfile>
    {
        /// <summary>
        /// The base class receives the synchronizer; no other dependencies are taken.
        /// </summary>
        public RealmTeamProfileManagedEntityConverter(IEntitySynchronizer<ITeamProfile> teamProfileSynchronizer) : base(teamProfileSynchronizer)
        {
        }

        protected override IUnresolvedEntity<ITeamProfile> DoConversion(RealmTeamProfile data, IConversionContext conversionContext, System.Func<ITeamProfile, System.Func<System.Func<Task>, IUnresolvedEntity<ITeamProfile>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));
            
            var entity = Create(data);
            System.Func<System.Func<Task>, IUnresolvedEntity<ITeamProfile>> unresolvedTeamProfileFactory = unresolvedEntityFactory(entity);

            // Nothing needs awaiting here, so the resolver finishes at once with a completed task.
            return unresolvedTeamProfileFactory(() =>
            {
                entity.SynchronizeThrough(Synchronizer);

                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Returns the stored Id, the same value Create passes to the TeamProfile constructor.
        /// </summary>
        protected override string GetId(RealmTeamProfile data)
        {
            return data.Id;
        }

        /// <summary>
        /// Title, CreatedDate and ReceivedDate are copied unchanged; the Id goes to the
        /// constructor.
        /// </summary>
        private TeamProfile Create(RealmTeamProfile data)
        {
            return new TeamProfile(data.Id)
            {
                Title = data.Title,
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate
            };
        }
    }
}
