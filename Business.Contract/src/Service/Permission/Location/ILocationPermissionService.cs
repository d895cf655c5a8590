using Business.Contract.Model.Location;
using Business.Contract.Model.Permission.Location;
using Business.Contract.Service.Permission.PermissionContext;

namespace Business.Contract.Service.Permission.Location
{
    /// <summary>
    /// Tells which actions the permission rules allow on locations.
    /// </summary>
    public interface ILocationPermissionService : IPermissionService<ILocationPermissionRule, ILocation, LocationPermissionAction, IGlobalPermissionContext>
    {
    }
}
