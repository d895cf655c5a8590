/*
 * Describes a permission context that answers global, drawing, form, issue, process, location and
 * team permission queries, raises property-change notifications and is disposable. Each With
 * overload supplies one entity, either as a fixed value or as an observable. Every overload
 * returns the same interface type, so calls can be chained to build up a context.
 */
using System;
using System.ComponentModel;
using Business.Contract.Service.Permission.PermissionContext;

namespace Presentation.Contract.Helper.Permission
{
    public interface IConfigurableGlobalPermissionContext : IGlobalPermissionContext, IDrawingPermissionContext, IPermissionContext, INotifyPropertyChanged, IFormPermissionContext, IIssuePermissionContext, IProcessPermissionContext, ILocationPermissionContext, ITeamPermissionContext, IDisposable
    {
        IConfigurableGlobalPermissionContext With(Business.Contract.Model.Drawing.IDrawing drawing);
        /// <summary>
        /// The observable overloads accept a stream of drawings instead of one fixed value.
        /// </summary>
        IConfigurableGlobalPermissionContext With(IObservable<Business.Contract.Model.Drawing.IDrawing> drawing);

        IConfigurableGlobalPermissionContext With(Business.Contract.Model.Form.IForm form);
        /// <summary>
        /// The form and issue overloads can also take an explicit status alongside the entity.
        /// </summary>
        IConfigurableGlobalPermissionContext With(Business.Contract.Model.Form.IForm form, Business.Contract.Model.Form.FormStatus.IFormStatus formStatus);
        IConfigurableGlobalPermissionContext With(IObservable<Business.Contract.Model.Form.IForm> form);

        IConfigurableGlobalPermissionContext With(Business.Contract.Model.Issue.IIssue issue);
        IConfigurableGlobalPermissionContext With(Business.Contract.Model.Issue.IIssue issue, Business.Contract.Model.Issue.Status.IIssueStatus issueStatus);
        IConfigurableGlobalPermissionContext With(IObservable<Business.Contract.Model.Issue.IIssue> issue);

        IConfigurableGlobalPermissionContext With(Business.Contract.Model.Process.IProcess process);
        IConfigurableGlobalPermissionContext With(IObservable<Business.Contract.Model.Process.IProcess> process);

        IConfigurableGlobalPermissionContext With(Business.Contract.Model.Location.ILocation location);
        IConfigurableGlobalPermissionContext With(IObservable<Business.Contract.Model.Location.ILocation> location);
    }
}
