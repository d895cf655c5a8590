/*
 * Binds the generic permission rule to locations and LocationPermissionAction, passing only the id
 * to the base.
 */
using Business.Contract.Model.Location;
using Business.Contract.Model.Permission.Location;

namespace Business.Model.Entity.Permission.Location
{
  internal class LocationPermissionRule:AbstractPermissionRule<ILocation,LocationPermissionAction>,ILocationPermissionRule
  {
    public LocationPermissionRule(string id) : base(id)
    {
    }
  }
}
