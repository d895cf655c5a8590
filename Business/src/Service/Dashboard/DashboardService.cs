/*
 * Serves dashboards for the current project. The stored dashboards are read from the project's
 * Realm database on its Realm thread and converted into business models. A dashboard access token
 * is fetched from the REST API using the current project's code. Project context and error
 * tracking come from the shared project-contexted base service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Dashboard;
using Business.Contract.Service.Dashboard;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Common.Extension;
using Data.RealmDatabase.Model.Dashboard;
using Data.RestApi.Contract.Service.Dashboard;
using Realms;

namespace Business.Service.Dashboard
{
    internal class DashboardService : AbstractProjectContextedService, IDashboardService
    {
        private readonly IEntityConverter<RealmDashboard, IDashboard> _dashboardEntityConverter;
        private readonly IRestApiDashboardService _restApiDashboardService;

        public DashboardService(IBusinessContextManager businessContextManager, ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService, IEntityConverter<RealmDashboard, IDashboard> dashboardEntityConverter,
            IRestApiDashboardService restApiDashboardService)
            : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            // Both dependencies are checked before assignment, so a missing one fails at
            // construction instead of on the first call.
            dashboardEntityConverter.AssertNotNull(nameof(dashboardEntityConverter));
            restApiDashboardService.AssertNotNull(nameof(restApiDashboardService));

            _dashboardEntityConverter = dashboardEntityConverter;
            _restApiDashboardService = restApiDashboardService;
        }

        public Task<IEnumerable<IDashboard>> GetDashboardsAsync()
        {
            return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // ToList reads every stored dashboard while still on the Realm thread, where those
                // objects are valid; no filter is applied, so every dashboard in the project
                // database is returned.
                var realmDashboards = realm.All<RealmDashboard>().ToList();
                // One conversion context is shared by the whole batch and disposed once the
                // conversion returns.
                using (var cc = ConversionContext.CreateNew())
                {
                    return BulkConvertAndResolveRealmEntities(realmDashboards, _dashboardEntityConverter, cc);
                }
            });
        }

        public Task<string> GetDashboardAccessTokenAsync()
        {
            // The token request is keyed by the code of whichever project is current at call time
            // and does not touch the local database.
            return _restApiDashboardService.GetDashboardAccessToken(CurrentProject.Code);
        }
    }
}
