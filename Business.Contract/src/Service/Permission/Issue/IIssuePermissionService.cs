/*
 * Extends the generic permission service for issue rules, issues and issue actions under a global
 * context, and adds the static options of an action.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Permission.Issue;
using Business.Contract.Service.Permission.PermissionContext;

namespace Business.Contract.Service.Permission.Issue
{
    public interface IIssuePermissionService : IPermissionService<IIssuePermissionRule, IIssue, IssuePermissionAction, IGlobalPermissionContext>
    {
        /// <summary>
        /// The observable can yield new option sets when the option context changes its
        /// SelectedIssueStatus. RequiresMandatoryFieldsFilled is the only option the enum defines.
        /// </summary>
        IObservable<IEnumerable<ActionStaticOption>> ObserveStaticOptions(IssuePermissionAction action,
                                                                          IGlobalPermissionContext context,
                                                                          IIssueOptionPermissionContext optionPermissionContext);
    }
}
