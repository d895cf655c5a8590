using Data.RealmDatabase.Model.Dashboard;

namespace Data.RealmDatabase.Remover.Dashboard
{
    /// <summary>
    /// Removes a <see cref="RealmDashboard"/>.
    /// </summary>
    public class RealmDashboardRemover : RealmObjectRemover<RealmDashboard>
    {
    }
}
