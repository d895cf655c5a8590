/*
 * Specializes the shared resource permission service for processes: process rules are checked
 * against process resources for process actions, using the global permission context. The class
 * adds no behaviour of its own, and its constructor passes the logger, the observable stream of
 * rule lists and both helpers to the base.
 */
using Business.Contract.Helper.Permission;
using Business.Contract.Model.Permission.Process;
using Business.Contract.Model.Process;
using Business.Contract.Service.Permission.Process;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Contract.Logger;
using System;
using System.Collections.Generic;

namespace Business.Service.Permission.Process
{
    internal class ProcessPermissionService
        : AbstractResourcePermissionService<IProcessPermissionRule, IProcess,ProcessPermissionAction, IGlobalPermissionContext>, IProcessPermissionService
    {
        #region Constructors

        public ProcessPermissionService(ILogger logger, IObservable<IEnumerable<IProcessPermissionRule>> permissionRuleSource, IPermissionRuleConditionHelper permissionRuleConditionHelper, IPermissionRuleOptionHelper permissionRuleOptionHelper)
            : base(logger, permissionRuleSource, permissionRuleConditionHelper, permissionRuleOptionHelper)
        { }

        #endregion
    }
}
