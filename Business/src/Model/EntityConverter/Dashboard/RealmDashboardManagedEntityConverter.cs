/*
 * Converts a realm dashboard into a managed dashboard entity. Create copies the stored fields and
 * maps the stored type string through the enum converter. DoConversion then converts the creating
 * user and team with the caller's conversion context and attaches their entities. Resolution is
 * deferred: when the returned unresolved entity is resolved, it first synchronizes the dashboard
 * through the base Synchronizer and then waits on the user and team resolutions together.
 */
using Business.Contract.Model.Dashboard;
using Business.Model.Entity.Dashboard;
using Common.Contract.Converter;
using Common.Extension;
using Data.RealmDatabase.Model.Dashboard;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using System.Threading.Tasks;

namespace Business.Model.EntityConverter.Dashboard
{
	internal class RealmDashboardManagedEntityConverter : AbstractManagedEntityConverter<RealmDashboard, IDashboard>
	{
		private readonly IEnumConverter<DashboardType> _dashboardTypeEnumConverter;
        private readonly IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, Contract.Model.User.IUser> _userEntityConverter;
        private readonly IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, Contract.Model.Team.ITeam> _teamEntityConverter;

        public RealmDashboardManagedEntityConverter(
			IEntitySynchronizer<IDashboard> synchronizer,
			IEnumConverter<DashboardType> dashboardTypeEnumConverter,
            IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, Contract.Model.User.IUser> userEntityConverter,
            IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, Contract.Model.Team.ITeam> teamEntityConverter
			) : base(synchronizer)
		{
			// Assert Arguments.
			dashboardTypeEnumConverter.AssertNotNull(nameof(dashboardTypeEnumConverter));
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));


            _dashboardTypeEnumConverter = dashboardTypeEnumConverter;
            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

		/// <summary>
		/// unresolvedEntityFactory is curried: it is applied to the concrete entity first, and the
		/// function it returns is given the resolving closure only at the end.
		/// </summary>
		protected override IUnresolvedEntity<IDashboard> DoConversion(RealmDashboard data, IConversionContext conversionContext, System.Func<IDashboard, System.Func<System.Func<Task>, IUnresolvedEntity<IDashboard>>> unresolvedEntityFactory)
		{
			// Assert Arguments.
			data.AssertNotNull(nameof(data));

			// Create entity.
			var entity = Create(data);

			// Resume method call to unresolved object factory with concrete entity.
			var createUnresolvedEntity = unresolvedEntityFactory(entity);

			// Build Sub entities.
			var unresolvedUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            // The creating user and team are converted with the caller's conversionContext instead
            // of a new one. Their entities are set on the dashboard before anything is resolved.
            entity.CreatedByUser = unresolvedUser.Entity;

            var unresolvedTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedTeam.Entity;

            // Unresolved Entity will be resolved when concrete entity is fully synced.
            return createUnresolvedEntity(() =>
			{
				// Synchronize entity.
				entity.SynchronizeThrough(Synchronizer);

				// Resolve sub entities.
				return Task.WhenAll(unresolvedUser.ResolveAsync(), unresolvedTeam.ResolveAsync());
            });
		}

		/// <summary>
		/// Returns the record's Id, the same value Create passes to the Dashboard constructor.
		/// </summary>
		protected override string GetId(RealmDashboard data)
		{
			return data.Id;
		}

		private Entity.Dashboard.Dashboard Create(RealmDashboard data)
		{
			// Tags wraps data.Tags in a read-only view rather than copying it, so the entity shows
			// the same list but cannot change it through this property.
			return new Entity.Dashboard.Dashboard(data.Id)
			{
				Sort = data.Sort,
				Title = data.Title,
                Attributes = data.Attributes,
                ExternalMeta = data.ExternalMeta,
                ExternalReference = data.ExternalReference,
                Type = _dashboardTypeEnumConverter.FromString(data.Type),
                Tags = new System.Collections.ObjectModel.ReadOnlyCollection<string>(data.Tags),
            };
		}
	}
}
