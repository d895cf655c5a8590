/*
 * Pairs "issueCreate" and "processCreate" with LocationPermissionAction.CreateIssue and
 * CreateProcess. The strings put the created item first and the verb last, while the enum names
 * put the verb first.
 */
using Business.Contract.Model.Permission.Location;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.Permission.Action
{
    #region LocationPermissionAction
    internal class LocationPermissionActionConverter : KeyValuePairEnumConverter<LocationPermissionAction>
    {
        public LocationPermissionActionConverter() : base(new Dictionary<string, LocationPermissionAction>()
        {
            {  "issueCreate",  LocationPermissionAction.CreateIssue  },
            {  "processCreate",  LocationPermissionAction.CreateProcess  }
        })
        {
        }
    }
    #endregion
}
