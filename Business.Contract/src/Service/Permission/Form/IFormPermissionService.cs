/*
 * Extends the generic permission service for form rules, forms and form actions checked under a
 * global context. It adds a stream of the static options that apply to one form action.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Form;
using Business.Contract.Model.Permission.Form;
using Business.Contract.Service.Permission.PermissionContext;

namespace Business.Contract.Service.Permission.Form
{
    public interface IFormPermissionService : IPermissionService<IFormPermissionRule, IForm, FormPermissionAction, IGlobalPermissionContext>
    {
        /// <summary>
        /// The result is an observable, so new option sets can arrive over time. The option context
        /// implements INotifyPropertyChanged.
        /// </summary>
        IObservable<IEnumerable<ActionStaticOption>> ObserveStaticOptions(FormPermissionAction action,
                                                                          IGlobalPermissionContext context,
                                                                          IFormOptionPermissionContext optionPermissionContext);
    }
}
