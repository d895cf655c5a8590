/*
 * Hands out configurable permission contexts in three ways: the current one, one captured from
 * fixed entities, or one captured from observable entity streams. Every capture parameter is
 * optional and defaults to null.
 */
using System;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;

namespace Presentation.Contract.Helper.Permission
{
    public interface IPermissionContextHelper
    {
        IConfigurableGlobalPermissionContext GetCurrentContext();
        IConfigurableGlobalPermissionContext CaptureContext(IDrawing drawing = null, IForm form = null, IIssue issue = null, ILocation location = null, IProcess process = null);
        /// <summary>
        /// Counterpart of CaptureContext that takes streams for the same five entity kinds.
        /// </summary>
        IConfigurableGlobalPermissionContext CaptureObservableContext(IObservable<IDrawing> drawing = null, IObservable<IForm> form = null, IObservable<IIssue> issue = null, IObservable<ILocation> location = null, IObservable<IProcess> process = null);
        /// <summary>
        /// The device permissions whose state the app reports.
        /// </summary>
        System.Collections.Generic.IEnumerable<ApplicationService.Contract.Permission.Permission> ValidContextPermissionRuleManagementPermissions { get; }
    }
}
