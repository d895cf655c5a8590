/*
 * Lists dashboards and obtains a dashboard access token string, both asynchronously.
 */
using Business.Contract.Model.Dashboard;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Dashboard
{
    public interface IDashboardService
    {
        Task<IEnumerable<IDashboard>> GetDashboardsAsync();
        Task<string> GetDashboardAccessTokenAsync();
    }
}
