/*
 * Checks drawing permissions by inheriting all behaviour from AbstractResourcePermissionService,
 * with the generic arguments set to drawing permission rules, IDrawing resources,
 * DrawingPermissionAction and the global permission context. The constructor adds no logic of its
 * own and forwards the logger, the observable rule source and the condition and option helpers to
 * the base class.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Helper.Permission;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Permission.Drawing;
using Business.Contract.Service.Permission.Drawing;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Contract.Logger;

namespace Business.Service.Permission.Drawing
{
    internal class DrawingPermissionService : AbstractResourcePermissionService<IDrawingPermissionRule, IDrawing,
                                                  DrawingPermissionAction, IGlobalPermissionContext>,
                                              IDrawingPermissionService

    {
        public DrawingPermissionService(ILogger logger,
                                        IObservable<IEnumerable<IDrawingPermissionRule>> permissionRuleSource,
                                        IPermissionRuleConditionHelper permissionRuleConditionHelper,
                                        IPermissionRuleOptionHelper permissionRuleOptionHelper)
            : base(logger, permissionRuleSource, permissionRuleConditionHelper, permissionRuleOptionHelper)
        {
        }
    }
}
