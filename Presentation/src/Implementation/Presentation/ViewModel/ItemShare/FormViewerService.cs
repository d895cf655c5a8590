/*
 * Lets the share view model read and extend the viewers of the form held in the injected form
 * context, and reports whether sharing is allowed. Reads and updates go straight to the business
 * form viewer service, always with the form the context holds at the moment of the call. The
 * permission answer comes from the form permission service, checked against a permission context
 * captured from the helper and scoped to the same form context.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Contract.Model.Permission.Form;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Model.Viewer;
using Business.Contract.Service.Form;
using Business.Contract.Service.Permission.Form;
using Business.Contract.Service.Viewer;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Helper.Permission;
using Presentation.Extension.Helper.Permission;
using Presentation.ViewModel.ItemShare;

namespace Presentation.Implementation.Presentation.ViewModel.ItemShare
{
    /// <inheritdoc cref="IItemViewerService" />
    public class FormViewerService : IItemViewerService
    {
        private readonly IPermissionContextHelper _permissionContextHelper;
        /// <summary>
        /// Read on each call rather than cached, so a form swapped into the context after
        /// construction is used.
        /// </summary>
        private readonly IFormContext _formContext;
        private readonly IFormViewerService _formViewerService;
        private readonly IFormPermissionService _formPermissionService;

        /// <summary>
        /// Deferred: nothing is captured until someone subscribes, and each subscriber gets its own
        /// permission context and its own subscription to the Share check.
        /// </summary>
        public IObservable<bool> CanUpdateViewer => Observable.Create<bool>(obs =>
        {
            // Holds both the captured context and the inner subscription, so disposing the
            // returned subscription releases both together.
            var disposable = new CompositeDisposable();
            var permissionContext = CapturePermissionContext().DisposeWith(disposable);
            _formPermissionService.IsActionAllowed(FormPermissionAction.Share, permissionContext)
                .Subscribe(obs)
                .DisposeWith(disposable);

            return disposable;
        });

        /// <summary>
        ///     Default constructor
        /// </summary>
        public FormViewerService(IFormViewerService formViewerService, IFormPermissionService formPermissionService, IPermissionContextHelper permissionContextHelper, IFormContext formContext)
        {
            formViewerService.AssertNotNull(nameof(formViewerService));
            formPermissionService.AssertNotNull(nameof(formPermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            formContext.AssertNotNull(nameof(formContext));
            
            _formViewerService = formViewerService;
            _formPermissionService = formPermissionService;
            _permissionContextHelper = permissionContextHelper;
            _formContext = formContext;
        }

        /// <inheritdoc />
        public async Task<IViewer> AddViewersAsync(IEnumerable<ITeam> teams, IEnumerable<IUser> users)
        {
            // Describes additions only; the teams and users go to the business service as given,
            // and its resulting viewer is returned.
            return await _formViewerService.UpdateViewerAsync(_formContext.Form, new ViewerUpdateInfo
            {
                TeamsToAdd = teams,
                UsersToAdd = users
            });
        }

        /// <inheritdoc />
        public async Task<IViewer> GetViewerAsync()
        {
            return await _formViewerService.GetCurrentViewerAsync(_formContext.Form);
        }
        
        /// <summary>
        /// Takes the current global permission context and scopes it to the form context; the
        /// caller owns the result and disposes it, as CanUpdateViewer does.
        /// </summary>
        private IConfigurableGlobalPermissionContext CapturePermissionContext()
        {
            return _permissionContextHelper.CaptureContext().WithFormContext(_formContext);
        }
    }
}
