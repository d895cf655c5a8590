/*
 * Specializes the shared resource permission service for locations: rules of the location rule
 * type are checked against location resources for location actions, using the global permission
 * context. The class adds no behaviour of its own, and its constructor passes the logger, the
 * observable stream of rule lists and both helpers to the base.
 */
using Business.Contract.Helper.Permission;
using Business.Contract.Model.Location;
using Business.Contract.Model.Permission.Location;
using Business.Contract.Service.Permission.Location;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Contract.Logger;
using System;
using System.Collections.Generic;

namespace Business.Service.Permission.Location
{
    internal class LocationPermissionService
        : AbstractResourcePermissionService<ILocationPermissionRule, ILocation,LocationPermissionAction, IGlobalPermissionContext>, ILocationPermissionService
    {
        #region Constructors

        public LocationPermissionService(ILogger logger, IObservable<IEnumerable<ILocationPermissionRule>> permissionRuleSource, IPermissionRuleConditionHelper permissionRuleConditionHelper, IPermissionRuleOptionHelper permissionRuleOptionHelper)
            : base(logger, permissionRuleSource, permissionRuleConditionHelper, permissionRuleOptionHelper)
        { }

        #endregion
    }
}
