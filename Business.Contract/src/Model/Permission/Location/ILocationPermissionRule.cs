using Business.Contract.Model.Location;

namespace Business.Contract.Model.Permission.Location
{
    /// <summary>
    /// A permission rule on locations.
    /// </summary>
    public interface ILocationPermissionRule : IPermissionRule<ILocation, LocationPermissionAction>
    {
    }
}
