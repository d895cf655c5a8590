/*
 * Permission context that adds the location under check to project and user.
 */
using Business.Contract.Model.Location;

namespace Business.Contract.Service.Permission.PermissionContext
{
    public interface ILocationPermissionContext : IPermissionContext
    {
        ILocation Location { get; }
    }
}
