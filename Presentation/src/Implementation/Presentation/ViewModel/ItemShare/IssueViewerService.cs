/*
 * Lets the share view model read and extend the viewers of the issue held in the injected issue
 * context, and reports whether sharing is allowed. Viewer reads and updates are forwarded to the
 * business issue viewer service with the issue the context holds when each call is made. Whether
 * sharing is allowed comes from the issue permission service, checked against a permission context
 * captured from the helper and scoped to that same issue context.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Permission.Issue;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Model.Viewer;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.Issue;
using Business.Contract.Service.Viewer;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Helper.Permission;
using Presentation.Extension.Helper.Permission;
using Presentation.ViewModel.ItemShare;

namespace Presentation.Implementation.Presentation.ViewModel.ItemShare
{
    /// <inheritdoc cref="IItemViewerService" />
    public class IssueViewerService : IItemViewerService
    {
        private readonly IPermissionContextHelper _permissionContextHelper;
        /// <summary>
        /// Not cached: each call reads the issue the context holds at that moment.
        /// </summary>
        private readonly IIssueContext _issueContext;
        private readonly IIssueViewerService _issueViewerService;
        private readonly IIssuePermissionService _issuePermissionService;

        /// <summary>
        /// The getter only builds the observable; the permission context is captured per
        /// subscription, so two subscribers evaluate the Share action against two separate
        /// contexts.
        /// </summary>
        public IObservable<bool> CanUpdateViewer => Observable.Create<bool>(obs =>
        {
            // Collects the captured context and the inner subscription so that one dispose by the
            // subscriber tears down both.
            var disposable = new CompositeDisposable();
            var permissionContext = CapturePermissionContext().DisposeWith(disposable);
            _issuePermissionService.IsActionAllowed(IssuePermissionAction.Share, permissionContext)
                .Subscribe(obs)
                .DisposeWith(disposable);

            return disposable;
        });
        
        /// <summary>
        ///     Default constructor
        /// </summary>
        public IssueViewerService(IIssueViewerService issueViewerService, IIssuePermissionService issuePermissionService, IPermissionContextHelper permissionContextHelper, IIssueContext issueContext)
        {
            issueViewerService.AssertNotNull(nameof(issueViewerService));
            issuePermissionService.AssertNotNull(nameof(issuePermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            issueContext.AssertNotNull(nameof(issueContext));
            
            _issueViewerService = issueViewerService;
            _issuePermissionService = issuePermissionService;
            _permissionContextHelper = permissionContextHelper;
            _issueContext = issueContext;
        }

        /// <inheritdoc />
        public async Task<IViewer> AddViewersAsync(IEnumerable<ITeam> teams, IEnumerable<IUser> users)
        {
            // Only TeamsToAdd and UsersToAdd are set; the enumerables are passed through unchanged
            // and the business service's resulting viewer is returned.
            return await _issueViewerService.UpdateViewerAsync(_issueContext.Issue, new ViewerUpdateInfo
            {
                TeamsToAdd = teams,
                UsersToAdd = users
            });
        }

        /// <inheritdoc />
        public async Task<IViewer> GetViewerAsync()
        {
            return await _issueViewerService.GetCurrentViewerAsync(_issueContext.Issue);
        }
        
        /// <summary>
        /// Scopes a freshly captured global context to the issue context; disposal is up to the
        /// caller, which CanUpdateViewer handles through its composite.
        /// </summary>
        private IConfigurableGlobalPermissionContext CapturePermissionContext()
        {
            return _permissionContextHelper.CaptureContext().WithIssueContext(_issueContext);
        }
    }
}
